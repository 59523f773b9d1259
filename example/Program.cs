/*
 * Plays the Unity host's part for the loading scene and no more: it builds the scene's objects,
 * fills their serialized fields as the scene does, wakes them and runs frames in real time, about
 * 60 a second, until the loader hides. The first argument, when given, replaces Globals.DATA.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0) Globals.DATA = args[0];

        LoaderView view = Loader(out Text text, out Image image);
        SplashView splash = Splash();
        new GameObject("GameCore").AddComponent<GameCore>();
        Console.WriteLine("Splash " + splash.rect.sizeDelta.x + " x " + splash.rect.sizeDelta.y);

        string shown = null;
        Stopwatch clock = Stopwatch.StartNew();
        while (true)
        {
            if (text.text != shown) Console.WriteLine(shown = text.text);
            if (!view.gameObject.activeSelf) break;
            Thread.Sleep(16);
            float deltaTime = (float)clock.Elapsed.TotalSeconds;
            clock.Restart();
            MonoBehaviour.RunFrame(deltaTime);
        }

        Config config = Globals.config;
        Console.WriteLine(config == null ? "Config: none" : "Config: main " + config.main + ", type " + config.type);
        Console.WriteLine("Suc: \"" + GameCore.Instance.User.Suc + "\"");
    }

    // The loader object, its private fields filled before it wakes, as a scene load does.
    public static LoaderView Loader(out Text text, out Image image)
    {
        GameObject gameObject = new GameObject("Loader");
        gameObject.SetActive(false);
        LoaderView view = gameObject.AddComponent<LoaderView>();
        text = gameObject.AddComponent<Text>();
        image = gameObject.AddComponent<Image>();
        BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(LoaderView).GetField("tf_loader", flags).SetValue(view, text);
        typeof(LoaderView).GetField("img_progress", flags).SetValue(view, image);
        gameObject.SetActive(true);
        return view;
    }

    // The splash object, its rect set before it wakes.
    public static SplashView Splash()
    {
        GameObject gameObject = new GameObject("Splash");
        gameObject.SetActive(false);
        SplashView splash = gameObject.AddComponent<SplashView>();
        splash.rect = gameObject.AddComponent<RectTransform>();
        gameObject.SetActive(true);
        return splash;
    }
}
