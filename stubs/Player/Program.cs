// Stand-in for the Unity player: builds what the game's scene would hold (camera, NGUI root, the boot object
// with GameLauncher), then steps frames and plays the commands read from standard input, one a line:
// wait S | tap | swipe DX | click NAME | screen
using System;
using System.Linq;
using UnityEngine;

public static class Host
{
    static readonly Vector2 Centre = new Vector2(Screen.width / 2, Screen.height / 2);

    /// <summary>Empties the engine and builds the scene: "Main Camera", "UIRoot" with its UI camera, and the boot object.</summary>
    public static void BuildScene()
    {
        Engine.Reset();
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 0, -10);
        mainCamera.AddComponent<Camera>();
        GameObject uiRoot = new GameObject("UIRoot");
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.transform.parent = uiRoot.transform;
        uiCamera.AddComponent<Camera>().orthographicSize = 1;
        uiCamera.AddComponent<UICamera>();
        new GameObject("Boot").AddComponent<GameLauncher>();
    }

    /// <summary>Plays one command; false when it is not known.</summary>
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                return true;
            case "tap":
                Touch(Centre, TouchPhase.Began);
                Touch(Centre, TouchPhase.Ended);
                return true;
            case "swipe":
                Vector2 end = Centre + new Vector2(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), 0);
                Touch(Centre, TouchPhase.Began);
                Touch(end, TouchPhase.Moved);
                Touch(end, TouchPhase.Ended);
                return true;
            case "click":
                GameObject target = GameObject.Find(words[1]);
                if (target == null || !UICamera.Click(target)) Console.WriteLine("cannot click " + words[1]);
                Engine.Step(Engine.FrameTime);
                return true;
            case "screen":
                PrintScreen();
                return true;
        }
        return false;
    }

    static void Touch(Vector2 position, TouchPhase phase)
    {
        Input.SetTouch(position, phase);
        Engine.Step(Engine.FrameTime);
        Input.ClearTouches();
    }

    /// <summary>Prints the open views, every active label and what the scene holds.</summary>
    static void PrintScreen()
    {
        string[] views = typeof(ViewNames).GetFields().Select(f => (string)f.GetValue(null))
            .Where(v => ViewModuleManager.GetSingleton().IsOpened(v)).ToArray();
        Console.WriteLine("views: " + string.Join(", ", views));
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) Console.WriteLine(label.name + ": " + label.text);
        GameObject map = GameObject.Find("MapController");
        if (map != null)
        {
            Console.WriteLine("sections: " + string.Join(", ", map.transform.Cast<Transform>().Select(t => t.name + "@" + t.position.y)));
        }
        GameController game = Singleton<GameApp>.GetSingleton().GetState<GameState>(StateNames.GAME)?.GetGameController;
        if (game != null && game.GetPlayerController != null)
        {
            PlayerController player = game.GetPlayerController;
            CannonBase cannon = player.GetCurrentCannonBase();
            Console.WriteLine("player: " + player.name + " " + player.m_playerType + " at " + player.transform.position + " in " + (cannon ? cannon.name : "-"));
        }
        else if (game != null && game.selectScript != null)
        {
            Console.WriteLine("chosen role: " + game.selectScript.m_selectId + " on " + game.selectScript.name);
        }
    }
}

public static class Program
{
    public static void Main()
    {
        Host.BuildScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Host.Command(line)) Console.WriteLine("unknown command: " + line);
        }
    }
}
