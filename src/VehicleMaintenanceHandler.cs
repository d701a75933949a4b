/*
 * Drives a car's take-apart and rebuild sequence from UI buttons. Each button handler shows the
 * loading object and starts a coroutine on carCoreScript that shows or hides one group of parts.
 * EnableButtons, enableEngineButton and enableEngineSuspensionDisassembling then hide the loading
 * object, swap which button is visible and show a two-second message. Disassembly runs body,
 * engine, suspension, and assembly runs suspension, engine, body.
 */
using UnityEngine;
using System.Collections;
using KCC;
using UnityEngine.UI;

public class VehicleMaintenanceHandler : MonoBehaviour {
  
	#region "Declaration" 
	#region "Scene references"
	[Header("Vehicles")]
	public GameObject vehicleByParts;
	[Header("Vehicles")]
	public GameObject wreckedVehicle;
	[Header("Vehicles")]
	public GameObject vehicleToDrive;
	[Header ("AssemblingButtons")]
	public GameObject assembleSuspension;
	[Header ("AssemblingButtons")]
	public GameObject assembleEngine;
	[Header ("AssemblingButtons")]
	public GameObject assembleBody;
	[Header ("AssemblingButtons")]
	public GameObject zoomBtn;
	[Header ("DissemblingButtons")]
	public GameObject dissembleSuspension;
	[Header ("DissemblingButtons")]
	public GameObject dissembleEngine;
	[Header ("DissemblingButtons")]
	public GameObject dissembleBody;
	public Material mainMaterialCar;
	public Color[] bodyColors;
	/// <summary>
	/// Static, so one drag flag is shared by every instance; it is written only through
	/// setTheValue.
	/// </summary>
	public static bool isDragStart = false;
	public GameObject loadingObj;
	private Text loadingTxt;
	public CarConstructorCore carCoreScript;
	#endregion

	public static VehicleMaintenanceHandler instance;
	#endregion

	#region "Start, Awake and Update()"  
	void Awake()
	{
		// Awake runs before any Start, so instance is set before other scripts' Start methods; if
		// several handlers exist, the last to awake wins.
		instance = this;
	}
	void Start () {
		// Replaces any value set in the Inspector with the car from carCoreScript.
		vehicleByParts = carCoreScript.Car;
      // loadingObj needs at least one child, and that first child holds the Text.
      loadingTxt  = loadingObj.transform.GetChild(0).GetComponent<Text>();
	}
	void Update()
	{
	}
	#endregion

	#region "Mobile button events"

	public void setTheValue(bool val) 
	{
		isDragStart = val;
	}

	#region ChageCamera
	public void ChageCamera()
	{
		carCoreScript.setCamera();
	}
	#endregion
	#region Assembling
	public void assembleSuspensionEvent()
	{
		loadingObj.SetActive(true);
		StartCoroutine(carCoreScript.showAllSuspension());
	}
	public void assembleSuspensionEngine()
	{
		loadingObj.SetActive(true);
		StartCoroutine(carCoreScript.showAllEngine());
	}  
	public void assembleSuspensionBody()
	{
		loadingObj.SetActive(true);
		StartCoroutine(carCoreScript.showAllBody());
	}
	/// <summary>
	/// Hides every button, then shows only the assemble button for the first group whose flag is
	/// false, checked in the order suspension, engine, body. For example, SuspensionShow true and
	/// EngineShow false leaves only assembleEngine visible.
	/// </summary>
	public void EnableButtons()
	 {
		loadingObj.SetActive(false);
		zoomBtn.SetActive(false);
		assembleSuspension.SetActive(false);
		assembleEngine.SetActive(false);
		assembleBody.SetActive(false);
		dissembleBody.SetActive(false);
		dissembleEngine.SetActive(false);
		dissembleSuspension.SetActive(false);
		if (!carCoreScript.SuspensionShow)
		{
			assembleSuspension.SetActive(true);
			StartCoroutine( showDialog("Congratulations! You have successfully dissemble all old suspension parts. Its time to assemble new parts" )); 
		}
		else if (!carCoreScript.EngineShow)
		{
			assembleEngine.SetActive(true);
			StartCoroutine( showDialog ("Congratulations! You have successfully assemble all new suspension parts. Its time to assemble engine parts" )); 
		}
		else if (!carCoreScript.BodyShow)
		{
			assembleBody.SetActive(true);
			StartCoroutine( showDialog ("Congratulations! You have successfully assemble all new engine parts. Its time to assemble body parts" )); 
		}
		// Runs only when all three flags are true; in that case no assemble button is shown.
		if (carCoreScript.BodyShow && carCoreScript.EngineShow && carCoreScript.SuspensionShow) {
			GameManager.instance.UpdateObjective ();
		}
	}
	#endregion

	#region Disassembling
	public void disassembleSuspensionEvent()
	{
		loadingObj.SetActive(true);
		StartCoroutine(carCoreScript.hideAllSuspension());
	}
	public void disassembleEngineEvent()
	{
		loadingObj.SetActive(true);
		StartCoroutine(carCoreScript.hideAllengine());
	} 
	public void disassembleBodyEvent()
	{
		loadingObj.SetActive(true);
		StartCoroutine(carCoreScript.hideAllbody());
	}
	public void enableEngineButton()
	{
		// Called after body disassembly, so the next step offered is the engine.
		StartCoroutine( showDialog ("Congratulations! You have successfully dissemble all old body parts. Lets dissemble engine parts." )); 
		loadingObj.SetActive (false);
		dissembleEngine.SetActive (true);
		dissembleBody.SetActive (false);
	}
	public void enableEngineSuspensionDisassembling()
	{
		// After the engine group, suspension is the last group to disassemble.
		StartCoroutine( showDialog ("Congratulations! You have successfully dissemble all old engine parts. Lets dissemble suspension parts." )); 
		loadingObj.SetActive (false);
		dissembleEngine.SetActive (false);
		dissembleSuspension.SetActive (true);
	}
	#endregion

	/// <summary>
	/// Looks up "successDialog" by name on each access, shows its image with the text on its first
	/// child, then clears both after two seconds.
	/// </summary>
	private IEnumerator showDialog(string message)
	{
		GameObject.Find("successDialog").GetComponent<Image>().enabled = true;
		GameObject.Find("successDialog").transform.GetChild(0).GetComponent<Text> ().text = message;
		yield return new WaitForSeconds (2f);
		GameObject.Find("successDialog").GetComponent<Image>().enabled = false;
		GameObject.Find("successDialog").transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
	}
	#endregion

}
