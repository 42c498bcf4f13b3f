/*
 * Swaps the player's material between the chosen skin and short bonus colours. ChoixPerso1 to
 * ChoixPerso3 store and show skins 0 to 2. Touching a trigger tagged BonusSaut or BonusFusee
 * starts a 1.7 or 2.5 second timer. Update counts it down, shows material 3 or 4, then restores
 * the stored skin.
 */
using UnityEngine;

public class ChangementCouleurPerso : MonoBehaviour
{
    //Variables
    public Material[] matPlayer;
    private Renderer rend;
    private bool newCouleurSaut;
    private bool newCouleurFusee;
    /// <summary>
    /// Both timers start at -1, so no colour change runs before the first bonus.
    /// </summary>
    public float changementCouleurSaut = -1;
    public float changementCouleurFusee = -1;
    public int numChoixPerso;
    void Start()
    {
        //Changement sur le sprite du player
        rend = GetComponent<Renderer>();
        rend.enabled = true;
        // matPlayer needs at least five materials, because Update also uses entries 3 and 4.
        rend.sharedMaterial = matPlayer[numChoixPerso];

    }
    //Méthodes pour changer le skin du player
    public void ChoixPerso1()
    {
        numChoixPerso = 0;
        rend.sharedMaterial = matPlayer[0];
    }
    public void ChoixPerso2()
    {
        numChoixPerso = 1;
        rend.sharedMaterial = matPlayer[1];
    }
    public void ChoixPerso3()
    {
        numChoixPerso = 2;
        rend.sharedMaterial = matPlayer[2];
    }
    private void Update()
    {
        //Changement quand collision avec "BonusSaut"
        if (changementCouleurSaut > 0 && newCouleurSaut)
        {
            changementCouleurSaut -= Time.deltaTime;

            rend.sharedMaterial = matPlayer[3];

            // At 0.02 s per frame, 1.7 s runs out after about 85 frames.
            if (changementCouleurSaut <= 0)
            {
                newCouleurSaut = false;
                rend.sharedMaterial = matPlayer[numChoixPerso];
            }
        }
        //Changement quand collision avec "BonusFusée"
        if (changementCouleurFusee > 0 && newCouleurFusee)
        {
            changementCouleurFusee -= Time.deltaTime;

            // This runs after the jump check, so material 4 wins while both timers run.
            rend.sharedMaterial = matPlayer[4];

            if (changementCouleurFusee <= 0)
            {
                newCouleurFusee = false;
                rend.sharedMaterial = matPlayer[numChoixPerso];
            }
        }
    }
    //Collision avec les "BonusSaut" ou les "BonusFusée"
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "BonusSaut")
        {
            // Another hit resets the timer instead of adding to it.
            changementCouleurSaut = 1.7f;
            newCouleurSaut = true;
        }
        if (col.gameObject.tag == "BonusFusee")
        {
            changementCouleurFusee = 2.5f;
            newCouleurFusee = true;
        }
    }

}
