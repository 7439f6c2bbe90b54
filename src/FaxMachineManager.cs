/*
 * Runs a ringing fax machine. BeginRinging waits two seconds, then ReceiveCall starts the ring
 * audio and animation, unlocks the interactable and starts a fifteen-second timer that calls
 * Enemy.instance.GO_KillPlayer(1) unless AnsweredCall stops it first. AnsweredCall stops the
 * ringing, locks the machine and starts the prompt intro. EndCall turns off the lights and flags
 * and unlocks the machine again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FaxMachineManager : MonoBehaviour
{
    public bool receivingCall = false;
    private Animator animator;
    private GameObject redLight, greenLight;
    private bool answeredCall = false;
    private POW_FaxMachine faxMachineInteractable;
    private AudioSource ringing;
    private Coroutine CO_killAfterDelay;
    [SerializeField] AudioClip endCall;
    private void Start()
    {
        faxMachineInteractable = gameObject.GetComponent<POW_FaxMachine>();
        animator = gameObject.GetComponent<Animator>();
        // Child order matters: child 0 is used as the red light and child 1 as the green light.
        redLight = gameObject.transform.GetChild(0).gameObject;
        greenLight = gameObject.transform.GetChild(1).gameObject;
        ringing = gameObject.GetComponent<AudioSource>();
        animator.enabled = false;
        redLight.SetActive(false);
        greenLight.SetActive(false);
        ringing.enabled = false;
    }



    private IEnumerator I_BeginCall(float delay)
    {
        yield return new WaitForSeconds(delay);
        ReceiveCall();

    }

    public void BeginRinging()
    {
        StartCoroutine(I_BeginCall(2.0f));
    }


    public void ReceiveCall()
    {
        ringing.enabled = true;
        ringing.Play();
        receivingCall = true;
        animator.enabled = true;
        animator.SetTrigger("Receiving");
        greenLight.SetActive(false);
        faxMachineInteractable.UnlockFaxMachine();
        faxMachineInteractable.ToggleDelay();

        // The handle is kept so that AnsweredCall can cancel the timer.
        CO_killAfterDelay = StartCoroutine(killAfterTime());
    }

    public void AnsweredCall()
    {
        answeredCall = true;
        receivingCall = false;
        ringing.Stop();
        ringing.enabled = false;
        animator.SetTrigger("Answering");
        redLight.SetActive(false);
        PromptAudioManager.instance.BeginIntro();
        faxMachineInteractable.LockFaxMachine();

        if (CO_killAfterDelay != null)
        {
            StopCoroutine(CO_killAfterDelay);
        }

    }

    public void EndCall()
    {
        SoundManager.PlaySound(endCall);
        animator.enabled = false;
        redLight.SetActive(false);
        greenLight.SetActive(false);
        receivingCall = false;
        answeredCall = false;
        faxMachineInteractable.UnlockFaxMachine();
        faxMachineInteractable.ToggleDelay();
    }

    /// <summary>
    /// Calls Enemy.instance.GO_KillPlayer(1) after fifteen seconds unless stopped first.
    /// </summary>
    private IEnumerator killAfterTime()
    {
        yield return new WaitForSeconds(15.0f);

        Enemy.instance.GO_KillPlayer(1);
    }

}
