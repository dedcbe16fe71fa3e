// A plain stand-in for the Unity engine (UnityEngine): cameras, sound, sprites, the application,
// the log and Resources. Sound and pictures are only named on the standard output. It is not Unity.
using System;
using System.Linq;

namespace UnityEngine
{
    // Orthographic, on a screen of 1920 by 1080 pixels; rays go along +z.
    public class Camera : Behaviour
    {
        const float Width = 1920, Height = 1080;
        public float orthographicSize = 5;

        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = 2 * orthographicSize / Height;
            Vector3 eye = transform.position;
            return new Ray(new Vector3(eye.x + (pos.x - Width / 2) * unit, eye.y + (pos.y - Height / 2) * unit, eye.z), Vector3.forward);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Height;
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / unit + Width / 2, (position.y - eye.y) / unit + Height / 2, position.z - eye.z);
        }
    }

    public class AudioClip : Object
    {
    }

    // The speaker's stand-in: each sound is a line naming its clip.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[sound] " + clip?.name);
        }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        // A player's data folder lies beside it; the current folder stands for the player's.
        public static string dataPath => System.IO.Path.Combine(Environment.CurrentDirectory, "Game_Data");
        public static void Quit()
        {
            Engine.quitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Resources
    {
        // Every object, prefabs and inactive ones included.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.objects.Where(g => !g.destroyed).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
        }
    }
}
