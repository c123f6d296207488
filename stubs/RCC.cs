// Stand-in for the three Realistic Car Controller (RCC) components that the game's scripts touch:
// plain fields, with no driving, camera or input behind them.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool engineRunning;
}

public class RCC_UIController : MonoBehaviour
{
    public bool pressing;
}
