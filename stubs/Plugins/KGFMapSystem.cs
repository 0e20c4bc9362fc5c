// Stand-in for KGFMapSystem, the minimap asset: the scripts only hold a reference to it.
using UnityEngine;

public class KGFMapSystem : MonoBehaviour
{
}
