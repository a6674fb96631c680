/*
 * Moves one spawned weapon between a back socket and a hand socket according to the animator's
 * "ArmedRifle" bool, and hides both sockets while the "Death" bool is set. Start spawns the weapon
 * as a child of the back socket. Each Update then reads the animator and runs either the death
 * branch or the switching branch. Because the weapon is always parented to a socket, deactivating
 * that socket hides the weapon with it.
 */
using UnityEngine;

public class SwitchWeaponsSocket : MonoBehaviour 
{
    public GameObject WBackSocket;
    public GameObject WHandSocket;
    public GameObject Weapons;
    bool DebugHand;
    Animator anim;
    GameObject Gun;

    // Use this for initialization
    void Start () 
    {
        anim = GetComponent<Animator>();

        Gun = Instantiate(Weapons, WBackSocket.transform.position, WBackSocket.transform.rotation);
        Gun.transform.parent = WBackSocket.transform;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Read every frame, so SwWeapons always acts on the current animator value.
        DebugHand = anim.GetBool("ArmedRifle");

        if (anim.GetBool("Death"))
        {
            Death();
        }
        else
        {
            SwWeapons();
        }
	}

    void Death()
    {
        // Clearing ArmedRifle here means that if Death is cleared later, switching resumes with
        // the weapon on the back.
        if (anim.GetBool("ArmedRifle"))
        {
            anim.SetBool("ArmedRifle", false);
        }
        
        if (WHandSocket.activeInHierarchy == true)
        {
            WHandSocket.SetActive(false);
        }

        if (WBackSocket.activeInHierarchy == true)
        {
            WBackSocket.SetActive(false);
        }
    }

    void SwWeapons()
    {
        if (DebugHand)
        {
            // Reparenting only when the socket goes from inactive to active keeps the weapon from
            // being re-snapped to the socket every frame.
            if (WHandSocket.activeInHierarchy == false)
            {
                WHandSocket.SetActive(DebugHand);

                Gun.transform.parent = WHandSocket.transform;
                Gun.transform.position = WHandSocket.transform.position;
                Gun.transform.rotation = WHandSocket.transform.rotation;
            }

            if (WBackSocket.activeInHierarchy == true)
            {
                WBackSocket.SetActive(!DebugHand);
            }
        }
        else
        {
            if (WHandSocket.activeInHierarchy == true)
            {
                WHandSocket.SetActive(DebugHand);
            }
            
            // Mirrors the hand branch: the weapon returns to the back socket only on the
            // transition, taking that socket's position and rotation.
            if (WBackSocket.activeInHierarchy == false)
            {
                WBackSocket.SetActive(!DebugHand);

                Gun.transform.parent = WBackSocket.transform;
                Gun.transform.position = WBackSocket.transform.position;
                Gun.transform.rotation = WBackSocket.transform.rotation;
            }
        }
    }
}
