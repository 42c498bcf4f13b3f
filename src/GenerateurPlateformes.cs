using UnityEngine;

/// <summary>
/// Builds the whole level in one pass, with each platform placed above the previous one.
/// </summary>
public class GenerateurPlateformes : MonoBehaviour
{
    //Variables
    private int nbPlateforme = 510; //Chiffres choisis par rapport à la caméra afin d'avoir le meilleur affichage sur l'écran de l'utilisateur
    private float minY = 1f;
    private float maxY = 5f;
    private float minX = -6f;
    private float maxX = 6f;
    //Prefab des plateformes
    public GameObject prefabPlateforme;
    public GameObject prefabPlateformeBonusFusee;
    public GameObject prefabPlateformeBonusSaut;
    //Générateur de plateformes
    public void GenererPlateformes()
    {
        Vector3 vectPosition = new Vector3();
        //Boucle afin de créer un certainnombre de plateformes aléatoirement (entre minX et maxX pour la position en x, entre minY et maxY pour la position en Y)
        for (int i = 0; i < nbPlateforme; i++)
        {
            // Y adds up from zero, so the gaps are random but the height only goes up; X is picked
            // fresh each time, between -6 and 6.
            vectPosition.y += Random.Range(minY, maxY);
            vectPosition.x = Random.Range(minX, maxX);

            switch (i)
            {
                //Après X plateformes, ressortir une plateforme bonus fusée
                case 18:
                case 36:
                case 54:
                case 90:
                case 108:
                case 126:
                case 144:
                case 162:
                case 180:
                case 198:
                case 228:
                case 258:
                case 288:
                case 318:
                case 348:
                case 408:
                case 438:
                case 468:
                case 497:
                    GameObject.Instantiate(prefabPlateformeBonusFusee, vectPosition, Quaternion.identity);
                    break;
                //Après X plateformes, ressortir une plateforme bonus saut
                case 8:
                case 24:
                case 32:
                case 40:
                case 48:
                case 64:
                case 72:
                case 80:
                case 96:
                case 104:
                case 112:
                case 120:
                case 136:
                case 152:
                case 168:
                case 176:
                case 184:
                case 192:
                case 219:
                case 238:
                case 257:
                case 276:
                case 295:
                case 314:
                case 333:
                case 352:
                case 371:
                case 390:
                case 409:
                case 428:
                case 447:
                case 485:
                case 504:
                    GameObject.Instantiate(prefabPlateformeBonusSaut, vectPosition, Quaternion.identity);
                    break;
                default:
                    GameObject.Instantiate(prefabPlateforme, vectPosition, Quaternion.identity);
                    break;
            }
        }
    }
}
