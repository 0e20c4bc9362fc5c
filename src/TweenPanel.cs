/*
 * Replays the attached TweenPosition from its start each time the object is enabled.
 */
using UnityEngine;

public class TweenPanel : MonoBehaviour
{
    
    
    void Start()
    {
    }

    void Update()
    {
    
    
    }
    void OnEnable(){
          TweenPosition MTweenPosition = GetComponent<TweenPosition>();
	    MTweenPosition.ResetToBeginning();
		MTweenPosition.PlayForward();
    }
}
