// Small working replacement for the car construction kit's CarConstructorCore (an asset no
// registry serves): it holds the workshop car's part groups, turns a group's parts on or off one
// at a time, and then tells VehicleMaintenanceHandler what comes next.
using System;
using System.Collections;
using UnityEngine;

namespace KCC
{
    public class CarConstructorCore : MonoBehaviour
    {
        public GameObject Car;
        public GameObject[] suspensionParts;
        public GameObject[] engineParts;
        public GameObject[] bodyParts;
        public GameObject[] cameras;
        public float partTime = 0.5f;
        public bool SuspensionShow = true;
        public bool EngineShow = true;
        public bool BodyShow = true;
        private int cameraNo;

        public void setCamera()
        {
            cameras[cameraNo].SetActive(false);
            cameraNo = (cameraNo + 1) % cameras.Length;
            cameras[cameraNo].SetActive(true);
        }

        public IEnumerator showAllSuspension() => Turn(suspensionParts, true, () => { SuspensionShow = true; VehicleMaintenanceHandler.instance.EnableButtons(); });

        public IEnumerator showAllEngine() => Turn(engineParts, true, () => { EngineShow = true; VehicleMaintenanceHandler.instance.EnableButtons(); });

        public IEnumerator showAllBody() => Turn(bodyParts, true, () => { BodyShow = true; VehicleMaintenanceHandler.instance.EnableButtons(); });

        public IEnumerator hideAllSuspension() => Turn(suspensionParts, false, () => { SuspensionShow = false; VehicleMaintenanceHandler.instance.EnableButtons(); });

        public IEnumerator hideAllengine() => Turn(engineParts, false, () => { EngineShow = false; VehicleMaintenanceHandler.instance.enableEngineSuspensionDisassembling(); });

        public IEnumerator hideAllbody() => Turn(bodyParts, false, () => { BodyShow = false; VehicleMaintenanceHandler.instance.enableEngineButton(); });

        private IEnumerator Turn(GameObject[] parts, bool show, Action next)
        {
            foreach (GameObject part in parts)
            {
                part.SetActive(show);
                yield return new WaitForSeconds(partTime);
            }
            next();
        }
    }
}
