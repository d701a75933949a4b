// Plain stand-ins for two store assets that no registry serves: the car-physics kit (RCC_Camera,
// RCC_CarControllerV3) and the minimap (bl_HudManager). They hold the fields the game sets; there
// is no driving and no map drawing.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public RCC_CarControllerV3 playerCar;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float maxEngineSoundVolume = 1;
    public float maxEngineSoundPitch = 1;
    public float minEngineSoundPitch = 1;
}

public class bl_HudManager : MonoBehaviour
{
    public Transform LocalPlayer;
}
