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

        GameObject loader = new GameObject("Loader");
        loader.SetActive(false);
        LoaderView view = loader.AddComponent<LoaderView>();
        Text text = loader.AddComponent<Text>();
        BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(LoaderView).GetField("tf_loader", flags).SetValue(view, text);
        typeof(LoaderView).GetField("img_progress", flags).SetValue(view, loader.AddComponent<Image>());

        GameObject splash = new GameObject("Splash");
        splash.SetActive(false);
        SplashView splashView = splash.AddComponent<SplashView>();
        splashView.rect = splash.AddComponent<RectTransform>();

        loader.SetActive(true);
        splash.SetActive(true);
        new GameObject("GameCore").AddComponent<GameCore>();
        Console.WriteLine("Splash " + splashView.rect.sizeDelta.x + " x " + splashView.rect.sizeDelta.y);

        string shown = null;
        Stopwatch clock = Stopwatch.StartNew();
        while (true)
        {
            if (text.text != shown) Console.WriteLine(shown = text.text);
            if (!loader.activeSelf) break;
            Thread.Sleep(16);
            float deltaTime = (float)clock.Elapsed.TotalSeconds;
            clock.Restart();
            MonoBehaviour.RunFrame(deltaTime);
        }

        Config config = Globals.config;
        Console.WriteLine(config == null ? "Config: none" : "Config: main " + config.main + ", type " + config.type);
        Console.WriteLine("Suc: \"" + GameCore.Instance.User.Suc + "\"");
    }
}
