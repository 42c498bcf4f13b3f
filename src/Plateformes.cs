using UnityEngine;

public class Plateformes : MonoBehaviour
{
    public float speed;
    Rigidbody rbPlateforme;

    // Start is called before the first frame update
    void Start()
    {
        rbPlateforme = transform.GetComponent<Rigidbody>();
    }


    //Collision entre la player et les plateformes, puis plateformes bonus saut et plateformes bonus fusée
    void OnTriggerEnter(Collider collidedWithThis)
    {
        Rigidbody rbplayer = collidedWithThis.gameObject.GetComponent<Rigidbody>();

        if (collidedWithThis.transform.tag == "Player")
        {
            // Sets the velocity instead of adding to it, so every bounce gives the same fixed
            // speed, whatever the fall speed.
            rbplayer.velocity = transform.up * speed;
        }

        // A rocket platform both bounces the player and starts the boost; only the player has a
        // Perso component.
        if (gameObject.tag == "BonusFusee")
        {
            Perso player = collidedWithThis.gameObject.GetComponent<Perso>();

            if ( player != null)
            {
                player.BonusFusee();
            }
        }
    }

}
