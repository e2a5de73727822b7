/*
 * Stands in for the Unity player loop from the console. Main registers the scenes, loads Home,
 * then passes each line of standard input to Execute until input ends. Execute takes a command
 * word and the rest of the line as its argument: load a scene, wait a number of seconds at 60
 * frames each, tap an object, press a key, activate a hidden object, or show objects. Bad input
 * prints a message and leaves the loop running.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Plays the Unity player's part: registers the scene builders, loads Home and plays frames,
    /// taking taps and keys from the commands on standard input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scenes.Register();
            SceneManager.LoadScene("Home");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Execute(line);
            }
        }

        public static void Execute(string line)
        {
            // Splitting into at most two parts keeps spaces inside the argument: "  wait 1.5 "
            // gives "wait" and "1.5".
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "load":
                    SceneManager.LoadScene(argument);
                    break;
                case "wait":
                    Wait(argument);
                    break;
                case "tap":
                    Tap(argument);
                    break;
                case "key":
                    // TryParse also accepts a number such as "9999", which IsDefined then rejects;
                    // names are case-sensitive, so "Space" works and "space" does not.
                    if (Enum.TryParse(argument, out KeyCode key) && Enum.IsDefined(key))
                    {
                        PlayerLoop.PressKey(key);
                    }
                    else
                    {
                        Console.WriteLine("unknown key: " + argument);
                    }
                    break;
                case "activate":
                    // Takes the first object of that name whose own active flag is off.
                    GameObject inactive = PlayerLoop.Objects.FirstOrDefault(o => o.name == argument && !o.activeSelf);
                    if (inactive == null)
                    {
                        Console.WriteLine("no inactive object: " + argument);
                    }
                    inactive?.SetActive(true);
                    break;
                case "show":
                    Show(argument);
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        private static void Wait(string seconds)
        {
            // The invariant culture reads "1.5" the same under any locale; negative times are
            // rejected.
            if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) || s < 0)
            {
                Console.WriteLine("unknown time: " + seconds);
                return;
            }
            // 1.5 seconds runs 90 frames, while 0.005 rounds to 0 and runs none.
            for (int frame = (int)Math.Round(s * 60); frame > 0; frame--)
            {
                PlayerLoop.Frame();
            }
        }

        /// <summary>
        /// Invokes the object's onClick and PointerDown entries, with a touch held at its place.
        /// </summary>
        private static void Tap(string name)
        {
            // Only an object active in the hierarchy can be tapped; the first one with that name
            // wins.
            GameObject target = PlayerLoop.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
            if (target == null)
            {
                Console.WriteLine("no active object: " + name);
                return;
            }
            // The canvas fits its 1080 x 1920 reference size into the screen.
            float scale = Math.Min(Screen.width / 1080f, Screen.height / 1920f);
            // On a 540 x 960 screen the scale is 0.5, so RightButton at (270, 0) is touched at
            // (405, 480). Only the object's own local position is used, so a parent's offset does
            // not enter.
            Vector3 place = target.transform.localPosition * scale;
            PlayerLoop.Touch(new Vector2(place.x + Screen.width / 2f, place.y + Screen.height / 2f), 0.1f);
            target.GetComponent<Button>()?.onClick.Invoke();
            // The trigger entries are copied to a list before their callbacks run; any trigger
            // type other than PointerDown is ignored.
            List<EventTrigger.Entry> entries = target.GetComponent<EventTrigger>()?.triggers.ToList() ?? new List<EventTrigger.Entry>();
            foreach (EventTrigger.Entry entry in entries.Where(e => e.eventID == EventTriggerType.PointerDown))
            {
                entry.callback.Invoke(new BaseEventData());
            }
        }

        private static void Show(string name)
        {
            // With no name, every active Text is printed with its object's name.
            if (name.Length == 0)
            {
                foreach (GameObject shown in PlayerLoop.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null))
                {
                    Console.WriteLine(shown.name + ": " + shown.GetComponent<Text>().text);
                }
                return;
            }
            // Show matches an object whether or not it is active.
            GameObject target = PlayerLoop.Objects.FirstOrDefault(o => o.name == name);
            if (target == null)
            {
                Console.WriteLine("no object: " + name);
                return;
            }
            // Clip and playing state are added only when the object has an AudioSource.
            AudioSource audio = target.GetComponent<AudioSource>();
            Console.WriteLine(name + ": active " + target.activeSelf + ", position " + target.transform.localPosition + ", scale " + target.transform.localScale
                + (audio == null ? string.Empty : ", clip " + (audio.clip?.name ?? "none") + ", playing " + audio.isPlaying));
        }
    }
}
