// The start: plays the Unity player's part. It loads Loading, runs frames and reads one command a
// line: "<object> <method> [argument]" sends the method as a UI button or an animation event would
// ("<object> SetActive true|false" shows or hides an object), "drag <object> <dx>" drags its scroll
// view, "wait <seconds>" lets time pass. After each command it prints the screen; the end of input
// quits. What only the store calls after a paid, validated purchase is refused.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static readonly string[] StoreOnly = { "ProcessPurchase", "InappCallback", "purchaseInAppCar" };

    public static void Main()
    {
        Scenes.Register();
        ReceiptServer.Start();
        SceneManager.LoadScene("Loading");
        Engine.Frame();
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Command(line));
        }
        Engine.Quit();
        ReceiptServer.Stop();
    }

    /// <summary>Runs one typed command and returns the screen after it.</summary>
    public static string Command(string line)
    {
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return Screen();
        if (words[0] == "wait")
        {
            Engine.Run(float.Parse(words.Length > 1 ? words[1] : "1", System.Globalization.CultureInfo.InvariantCulture));
            return Screen();
        }
        bool drag = words[0] == "drag";
        GameObject target = Engine.FindAny(drag && words.Length > 1 ? words[1] : words[0]);
        if (target == null || words.Length < 2) return "No object or method: " + line;
        if (Array.IndexOf(StoreOnly, words[1]) >= 0) return "Refused: only the store calls " + words[1] + ", after a paid, validated purchase.";
        if (drag)
        {
            // As a drag in Unity: the event triggers send StartDrag, the ScrollRect moves its content, then EndDrag.
            RectTransform content = target.GetComponent<ScrollRect>()?.content;
            if (content == null || words.Length < 3) return "No scroll view or distance: " + line;
            target.SendMessage("StartDrag");
            content.anchoredPosition = new Vector2(content.anchoredPosition.x + float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture), content.anchoredPosition.y);
            Engine.Frame();
            target.SendMessage("EndDrag");
        }
        else if (words[1] == "SetActive") target.SetActive(words.Length > 2 && bool.Parse(words[2]));
        else target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
        Engine.Frame();
        return Screen();
    }

    /// <summary>The active scene, the gold, and the texts and buttons that are showing.</summary>
    public static string Screen()
    {
        GameObject[] showing = Engine.objects.Where(g => g.activeInHierarchy).ToArray();
        return "== " + SceneManager.GetActiveScene().name + " | gold " + (int)GameManager.Gold + "\n"
            + string.Concat(showing.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text != "").Select(t => "  " + t.name + ": " + t.text + "\n"))
            + "  buttons:" + string.Concat(showing.Where(g => g.GetComponent<Button>() != null).Select(g => " [" + g.name + "]"));
    }
}
