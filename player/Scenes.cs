using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The two scenes and the resources, as Unity would load them from the scene and prefab files.
    /// </summary>
    public static class Scenes
    {
        public const string Splash = "SplashScene";
        public const string Gameplay = "DEQFORKEN_GameplayScene";

        public static void Register()
        {
            Engine.RegisterScene(Splash, BuildSplash);
            Engine.RegisterScene(Gameplay, GameplayScene.Build);
            Prefabs.Register();
        }

        static void BuildSplash()
        {
            var root = new GameObject("SplashScene");
            root.SetActive(false);
            Kit.MainCamera(root.transform);
            Transform canvas = Kit.UI("Canvas", root.transform, 0, 0);
            Kit.Txt("Logo", canvas, 540, 1100, "DEQFORKEN");
            Image bar = Kit.UI("LoadingBar", canvas, 540, 700).gameObject.AddComponent<Image>();
            bar.sprite = Kit.Spr("loading_bar");
            bar.fillAmount = 0;
            var splash = Kit.Obj("SplashScreen", root.transform).AddComponent<SplashScreen>();
            splash.loadingBar = bar;
            root.SetActive(true);
        }
    }

    /// <summary>Small builders shared by the scenes and the prefabs.</summary>
    static class Kit
    {
        /// <summary>A world object at a local position; children are parented before any component
        /// is added, so nothing wakes before the scene root is activated.</summary>
        public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>A UI object; its position is in screen pixels (the canvas sits at the origin).</summary>
        public static RectTransform UI(string name, Transform parent, float x, float y)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.transform.position = new Vector3(x, y, 0);
            return (RectTransform)go.transform;
        }

        public static TextMeshProUGUI Txt(string name, Transform parent, float x, float y, string text)
        {
            var label = UI(name, parent, x, y).gameObject.AddComponent<TextMeshProUGUI>();
            label.text = text;
            return label;
        }

        public static Image Img(string name, Transform parent, float x, float y, string sprite)
        {
            var image = UI(name, parent, x, y).gameObject.AddComponent<Image>();
            image.sprite = Spr(sprite);
            return image;
        }

        /// <summary>A button with its image and the button sound; the caller adds the click.</summary>
        public static Button Btn(string name, Transform parent, float x, float y, string sprite)
        {
            GameObject go = Img(name, parent, x, y, sprite).gameObject;
            var button = go.AddComponent<Button>();
            go.AddComponent<ButtonSoundPlayer>();
            return button;
        }

        public static Camera MainCamera(Transform parent)
        {
            GameObject go = Obj("Main Camera", parent);
            go.transform.localPosition = new Vector3(0, 0, -10);
            go.tag = "MainCamera";
            var camera = go.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 8;
            return camera;
        }

        public static SpriteRenderer Sr(GameObject go, string sprite, int order, float w = 1, float h = 1)
        {
            var renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = Spr(sprite, w, h);
            renderer.sortingOrder = order;
            return renderer;
        }

        public static Sprite Spr(string name, float w = 1, float h = 1) => UnityEngine.Sprite.Placeholder(name, w, h);

        public static AudioClip Clip(string name) => AudioClip.Placeholder(name);

        public static Color Rgb(int rgb, float a = 1) =>
            new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, a);

        /// <summary>Sets a field as the inspector would, private or not.</summary>
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }
    }
}
