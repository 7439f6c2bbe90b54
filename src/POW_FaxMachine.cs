using UnityEngine;

public class POW_FaxMachine : MonoBehaviour
{
    /// <summary>
    /// Both flags start true, so a new machine ignores Interact until each one is cleared.
    /// </summary>
    private bool isLocked = true;
    private bool isDelayed = true;
    private FaxMachineManager faxMachineManager;

    private void Awake()
    {
        faxMachineManager = GetComponent<FaxMachineManager>();
    }

    private void Update()
    {
        // Only an unlocked machine with the delay clear can be answered.
        if (!isLocked && !isDelayed && Input.GetKeyDown(GLO_Inputs.GetKeyCode("Interact")))
        {
            faxMachineManager.AnsweredCall();
        }
    }

    public void UnlockFaxMachine()
    {
        isLocked = false;
    }

    public void LockFaxMachine()
    {
        isLocked = true;
    }

    /// <summary>
    /// Flips instead of setting: the first call clears the delay, and a second call restores it.
    /// </summary>
    public void ToggleDelay()
    {
        isDelayed = !isDelayed;
    }
}
