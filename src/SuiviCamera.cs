using UnityEngine.UI;
using UnityEngine;

public class SuiviCamera : MonoBehaviour
{

    //Script pour la caméra
    public static Perso perso;

    private void Awake()
    {
        //Resolution player en 720*1080 sur un écran, en mode fenêtré
        Screen.SetResolution(720, 1080, false);
        Screen.fullScreen = false;
    }

    void Update()
    {
        //Suivi de la caméra le long de l'axe Y uniquement en montant
        if (perso != null && perso.transform.position.y > transform.position.y)
        {
            // X and Z are fixed, so side-to-side movement is not followed.
            transform.position = new Vector3(0, perso.transform.position.y, -56);
        }
    }
}
