// The host's part: builds the scene as the engine's scene and prefabs would hold it, runs the
// engine's frame loop and feeds the keys read from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Created after the three interface objects, so these are ui[3] to ui[6] in this order. Status
    /// lists the active ones.
    /// </summary>
    static readonly string[] Screens = { "Objectif1", "Objectif2", "Victoire", "Defaite" };

    public static GameObject player;

    /// <summary>
    /// Linear search in creation order that counts inactive objects, and gives null when no name
    /// matches. Instantiate copies keep the original's name, so a prefab's name finds the prefab,
    /// not a copy.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name);

    public static void BuildScene()
    {
        // The GameObject constructor registers every new object in Engine.objects, so clearing
        // first lets tests rebuild a scene without the old objects still running.
        Engine.objects.Clear();
        var camera = new GameObject("Camera");
        // The kill zone adds 56 to this z, placing it at z 0 with the player and platforms.
        // Overlap needs this because it tests all three axes.
        camera.transform.position = new Vector3(0, 0, -56);
        camera.AddComponent<SuiviCamera>();

        // Indices are 0 Score, 1 DureeFusee, 2 TimerFusee, 3 Objectif1, 4 Objectif2, 5 Victoire
        // and 6 Defaite. Only the first two get a Text.
        var ui = new[] { "Score", "DureeFusee", "TimerFusee" }.Concat(Screens).Select(n => new GameObject(n)).ToArray();
        ui[0].AddComponent<Text>();
        ui[1].AddComponent<Text>();

        player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<Renderer>();
        player.AddComponent<ChangementCouleurPerso>().matPlayer =
            new[] { "Skin1", "Skin2", "Skin3", "Saut", "Fusee" }.Select(n => new Material(n)).ToArray();
        var perso = player.AddComponent<Perso>();
        perso.Player = player;
        perso.scoreText = ui[0].GetComponent<Text>();
        perso.dureeFusee = ui[1].GetComponent<Text>();
        perso.timerFusee = ui[2];
        perso.ObjectifLvl1 = ui[3];
        perso.ObjectifLvl2 = ui[4];
        perso.EcranVictoire = ui[5];
        perso.EcranDefaite = ui[6];

        var generateur = new GameObject("Generateur").AddComponent<GenerateurPlateformes>();
        generateur.prefabPlateforme = Prefab("Plateforme", "Untagged", 12);
        generateur.prefabPlateformeBonusSaut = Prefab("PlateformeBonusSaut", "BonusSaut", 18);
        generateur.prefabPlateformeBonusFusee = Prefab("PlateformeBonusFusee", "BonusFusee", 12);
        // The one active platform at start, 2 below the player. With the player's 1-high box and
        // its 0.5 height they overlap once the player falls below y -1.25.
        GameObject.Instantiate(generateur.prefabPlateforme, new Vector3(0, -2, 0), Quaternion.identity);

        var mort = new GameObject("Mort") { tag = "Mort" };
        mort.AddComponent<Collider>().size = new Vector3(40, 1, 1);
        mort.AddComponent<Child>().parent = camera.transform;
    }

    static GameObject Prefab(string name, string tag, float speed)
    {
        var prefab = new GameObject(name) { tag = tag };
        // Instantiate's memberwise copy carries this speed into every clone.
        prefab.AddComponent<Plateformes>().speed = speed;
        var collider = prefab.AddComponent<Collider>();
        collider.size = new Vector3(2.5f, 0.5f, 1);
        collider.isTrigger = true;
        // The player loop, physics and Status's next search skip inactive prefabs, while
        // Instantiate's copies start active.
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>Keeps the kill zone 30 below the camera before each physics step, as its child.</summary>
    class Child : MonoBehaviour
    {
        public Transform parent;
        /// <summary>
        /// The +56 cancels the camera's -56 z. Running in FixedUpdate places the zone before
        /// Physics.Simulate in the same frame.
        /// </summary>
        void FixedUpdate() => transform.position = parent.position + new Vector3(0, -30, 56);
    }

    public static string Status(State state)
    {
        var text = $"{state} ";
        if (player == null) text += "player destroyed";
        else
        {
            var p = player.transform.position;
            text += $"x={p.x:F2} y={p.y:F2} vy={player.GetComponent<Rigidbody>().velocity.y:F2}";
        }
        text += $" score={Find("Score").GetComponent<Text>().text}";
        // The rocket's remaining time shows only while TimerFusee is active, otherwise "-".
        text += " rocket=" + (Find("TimerFusee").activeSelf ? Find("DureeFusee").GetComponent<Text>().text : "-");
        text += $" skin={player.GetComponent<Renderer>().sharedMaterial.name}";
        text += " screens=" + string.Join(",", Screens.Where(s => Find(s).activeSelf));
        if (player != null)
        {
            // The closest active platform above the player, by lowest y.
            var next = Engine.objects.Where(g => g.activeSelf && g.GetComponent<Plateformes>() != null
                && g.transform.position.y > player.transform.position.y).OrderBy(g => g.transform.position.y).FirstOrDefault();
            text += next == null ? " next=-" : $" next={next.transform.position.x:F2},{next.transform.position.y:F2},{next.tag}";
        }
        return text;
    }

    public static void Main()
    {
        // Makes F2 print a dot, as the test's "x=0.00" expects.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        BuildScene();
        Engine.Begin();
        var state = State.MENU;
        Console.WriteLine(Status(state));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var command = words.FirstOrDefault();
            // n is -1 unless there are exactly two words and the second parses. "right 10" gives
            // 10 and "jump" gives -1; "skin 9" gives 9, which the skin range then rejects.
            var n = words.Length == 2 && int.TryParse(words[1], out var v) ? v : -1;
            // Compared on the whole trimmed line, so "play" followed by anything is unknown.
            if (line.Trim() == "play")
            {
                Find("Generateur").SendMessage("GenererPlateformes", null);
                state = State.LEVEL01;
            }
            else if (command == "skin" && n >= 1 && n <= 3)
            {
                player.SendMessage("ChoixPerso" + n, null);
                state = State.CHOIXPERSO;
            }
            else if (command is "left" or "right" or "wait" && n >= 0)
            {
                // The key is held for all n frames and then cleared, so nothing carries over to
                // the next command.
                if (command != "wait") Input.held.Add(command == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow);
                for (var i = 0; i < n; i++) Engine.Frame();
                Input.held.Clear();
            }
            else
            {
                Console.WriteLine($"unknown command or bad number: {line}");
                // Skips the status line, so a bad command prints only this message.
                continue;
            }
            Console.WriteLine(Status(state));
        }
        Console.WriteLine(Status(State.CREDITS));
    }
}
