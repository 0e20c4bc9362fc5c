/*
 * Plays a pop effect on demand through a static instance: ScaleSprite grows the object from 0.1 to
 * 2 in 0.3 s, shrinks it from 2 to 1 in 0.2 s after one second, and sets the scale to 1 after one
 * more second.
 */
using UnityEngine;
using System.Collections;

public class TweenScalePanel1 : MonoBehaviour
{
    private TweenScale TwScale;
	/// <summary>
	/// Set in Start, so it is null until this object has run Start.
	/// </summary>
	public static TweenScalePanel1 instance;
    // Use this for initialization
    void Start()
    {
		instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnEnable()
    {
		this.transform.localScale = new Vector3 (1f,1f,1f);
    }

	public void ScaleSprite(){
		TwScale = GetComponent<TweenScale>();
		TwScale.enabled = true;
		TwScale.from = new Vector3(0.1f, 0.1f, 0.1f);
		TwScale.to = new Vector3(2f, 2f, 2f);
		TwScale.duration = 0.3f;
		TwScale.ResetToBeginning();
		TwScale.PlayForward();
		StartCoroutine("setAcetive1");
	}
   IEnumerator setAcetive1(){
       
       yield return new WaitForSeconds(1f); 
        TwScale.from = new Vector3(2f, 2f, 2f);
        TwScale.to = new Vector3(1f, 1f, 1f);
        TwScale.enabled = true;
        TwScale.duration = 0.2f;
        TwScale.ResetToBeginning();
        TwScale.PlayForward();
        yield return new WaitForSeconds(1f); 
		this.transform.localScale = new Vector3 (1f,1f,1f);
    }
}
