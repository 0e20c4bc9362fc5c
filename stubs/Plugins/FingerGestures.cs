// Stand-in for FingerGestures' DragGesture: where the finger is and how far it moved since the
// last event. The host fills one in for each swipe.
using UnityEngine;

public class DragGesture
{
    public Vector2 Position { get; set; }
    public Vector2 DeltaMove { get; set; }
}
