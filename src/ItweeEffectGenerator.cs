/*
 * Starts up to three iTween animations on a target object when the scene begins, one for each
 * effect slot not set to none. Every slot reads the same shared settings for position, scale,
 * rotation, timing, easing, looping, delay and local space, so a slot only picks which kind of
 * tween runs. Sound is tied to the first slot alone.
 */
using UnityEngine;

public class ItweeEffectGenerator : MonoBehaviour
{

	public GameObject target;
	public iTweenEffect effectType1,effectType2,effectType3;
	public Vector3 movePosition;
	public Vector3 scaleVector;
	/// <summary>
	/// Used as the hash key for the rotation value in RotateTo calls, so its text decides which
	/// iTween argument angleRotaion fills.
	/// </summary>
	public string angle;
	public float angleRotaion;
	public float speed;
	public float time;
	public float delay;
	public iTween.LoopType looptype;
	public iTween.EaseType easeType;
	public bool isLocal;

	void Start () {
		// With no target assigned in the Inspector, the tweens animate the object this component
		// sits on.
		if(target==null)
		{
			target=this.gameObject;
		}
		if(effectType1 != iTweenEffect.none){
			if(effectType1 == iTweenEffect.MoveTo)
			{
				iTween.MoveTo(target, iTween.Hash("position",movePosition,"time",time,"easeType",easeType,"loopType",looptype,"delay",delay,"isLocal",isLocal));
			}
			if(effectType1 == iTweenEffect.RotateTo)
			{
				iTween.RotateTo(target, iTween.Hash(angle,angleRotaion,"time",time,"speed",speed,"easeType",easeType,"loopType",looptype,"delay",delay,"isLocal",isLocal));
			}
			if(effectType1 == iTweenEffect.ScaleTo)
			{
				iTween.ScaleTo(target, iTween.Hash("scale",scaleVector,"time",time,"easeType",easeType,"loopType",looptype,"delay",delay,"isLocal",isLocal));
			}
			// Runs only when the first slot is active, starting any attached AudioSource after the
			// same delay as the tweens.
			if(this.GetComponent<AudioSource>()!=null)
			{
				this.GetComponent<AudioSource>().PlayDelayed(delay);
			}
		}
		// Slots two and three use identical settings, so choosing the same type in two slots
		// starts two tweens of that kind on one target.
		if(effectType2 != iTweenEffect.none){
			if(effectType2 == iTweenEffect.MoveTo)
			{
				iTween.MoveTo(target, iTween.Hash("position",movePosition,"time",time,"easeType",easeType,"loopType",looptype,"delay",delay,"isLocal",isLocal));
			}
			if(effectType2 == iTweenEffect.RotateTo)
			{
				iTween.RotateTo(target, iTween.Hash(angle,angleRotaion,"time",time,"speed",speed,"easeType",easeType,"loopType",looptype,"delay",delay,"isLocal",isLocal));
			}
			if(effectType2 == iTweenEffect.ScaleTo)
			{
				iTween.ScaleTo(target, iTween.Hash("scale",scaleVector,"time",time,"easeType",easeType,"loopType",looptype,"delay",delay,"isLocal",isLocal));
			}
		}
		if(effectType3 != iTweenEffect.none){
			if(effectType3 == iTweenEffect.MoveTo)
			{
				iTween.MoveTo(target, iTween.Hash("position",movePosition,"time",time,"easeType",easeType,"loopType",looptype,"delay",delay,"isLocal",isLocal));
			}
			if(effectType3 == iTweenEffect.RotateTo)
			{
				iTween.RotateTo(target, iTween.Hash(angle,angleRotaion,"time",time,"speed",speed,"easeType",easeType,"loopType",looptype,"delay",delay,"isLocal",isLocal));
			}
			if(effectType3 == iTweenEffect.ScaleTo)
			{
				iTween.ScaleTo(target, iTween.Hash("scale",scaleVector,"time",time,"easeType",easeType,"loopType",looptype,"delay",delay,"isLocal",isLocal));
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
