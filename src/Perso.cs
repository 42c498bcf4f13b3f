using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Handles movement, the rocket boost, the score, the level goals and the end screens.
/// </summary>
public class Perso : MonoBehaviour
{
    private Rigidbody rbPlayer;
    /// <summary>
    /// Movement is applied in FixedUpdate, so with no deltaTime this is a fixed 0.15 units per
    /// physics step.
    /// </summary>
    private float speed = 0.15f;
    public float Score = 0;
    //Variable de "vitesse"
    private float alarmFusee = -1;
    //Variables pour le Score UI
    public Text scoreText;
    public Text dureeFusee;
    public GameObject timerFusee;
    bool Fusee = false;
    //Niveaux code
    float MaxLevel01 = 500;
    float MaxLevel02 = 1300;
    //Variables en rapport avec la scène (UI)
    public GameObject Player;
    public GameObject ObjectifLvl1;
    public GameObject ObjectifLvl2;
    public GameObject EcranVictoire;
    public GameObject EcranDefaite;
    //Variable utilisé pour la détection de bords "Uniquement en Y"
    Vector3 startPosition;
    void Start()
    {
        //Pour lier le UI au player
        SuiviCamera.perso = this;

        rbPlayer = GetComponent<Rigidbody>();

        //Donne vie aux variables en rapport avec le code de ce script 
        timerFusee.SetActive(false);
        ObjectifLvl1.SetActive(true);
        ObjectifLvl2.SetActive(false);
        EcranVictoire.SetActive(false);
        EcranDefaite.SetActive(false);

        startPosition = transform.position;
    }

    //Update "statique"
    private void FixedUpdate()
    {
        //Condition pour bouger le joueur vers la gauche
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.position += transform.TransformDirection(Vector3.left) * speed;
        }
        //Condition pour bouger le joueur vers la droite
        if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.position += transform.TransformDirection(Vector3.right) * speed;
        }
    }
    private void Update()
    {
        //Lancement et déroulement du bonus fusée
        if (alarmFusee > 0 && Fusee)
        {
            // Adds 150 a second to the upward velocity (3 a frame at 0.02 s) for about 2 seconds.
            rbPlayer.velocity += Vector3.up *150 * Time.deltaTime;
            alarmFusee -= Time.deltaTime;

            timerFusee.SetActive(true);
        }
        // Once time is up the boost is cleared, and the counter stops just below zero, which
        // rounds to 0 on screen.
        if (alarmFusee <= 0)
        {
            timerFusee.SetActive(false);
            Fusee = false;
        }
        dureeFusee.text = Mathf.Round(alarmFusee).ToString();

        //Passage lvl 01
        if (Score >= MaxLevel01)
        {
            ObjectifLvl1.SetActive(false);
            ObjectifLvl2.SetActive(true);
        }
        //Passage lvl 02
        if (Score >= MaxLevel02)
        {
            // The victory screen stays on for every frame after the score reaches 1300; nothing
            // here stops play.
            EcranVictoire.SetActive(true);
        }
        //Score
        if ((rbPlayer.velocity.y > 0) && transform.position.y > Score)
        {
            Score = transform.position.y;
        }

        //Score float to int afin d'éviter les chiffres à virgules
        scoreText.text = Mathf.Round(Score).ToString();
    }
    //Méthode lancement bonus fusée
    public void BonusFusee()
    {
        Fusee = true;
        alarmFusee = 2;
    }

    //Gestion de sortie d'écran en Y
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Mort")
        {
            EcranDefaite.SetActive(true);
            Destroy(gameObject);
        }
    }
}
