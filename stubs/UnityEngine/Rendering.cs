// Stand-in for the Unity engine's rendering pieces. Nothing is drawn: renderers keep their sorting
// and visibility, meshes keep their arrays, and an orthographic camera maps screen points to the
// world and back (the screen's centre looks at the camera's position).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool rendererEnabled = true;
        [SerializeField] string layerName = "Default";
        [SerializeField] int order;

        public bool enabled
        {
            get { return rendererEnabled; }
            set { rendererEnabled = value; }
        }

        public string sortingLayerName
        {
            get { return layerName; }
            set { layerName = value; }
        }

        public int sortingLayerID
        {
            get { return SortingLayer.NameToID(layerName); }
            set { layerName = SortingLayer.IDToName(value); }
        }

        public int sortingOrder
        {
            get { return order; }
            set { order = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh sharedMeshValue;

        public Mesh mesh
        {
            get { return sharedMeshValue ??= new Mesh { name = name }; }
            set { sharedMeshValue = value; }
        }
    }

    /// <summary>The project's sorting layers by name; unknown names are 0 (Default), as in Unity.</summary>
    public static class SortingLayer
    {
        static readonly List<string> layers = new List<string> { "Default" };

        /// <summary>Stand-in setting: the project's sorting layer names, bottom first.</summary>
        public static void Define(params string[] names)
        {
            layers.Clear();
            layers.Add("Default");
            layers.AddRange(names.Where(n => n != "Default"));
        }

        public static int NameToID(string name)
        {
            int index = layers.IndexOf(name);
            return index < 0 ? 0 : index;
        }

        public static string IDToName(int id) => id >= 0 && id < layers.Count ? layers[id] : "Default";
    }

    public class Camera : Behaviour
    {
        [SerializeField] float size = 5f;

        public float orthographicSize
        {
            get { return size; }
            set { size = value; }
        }

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        float UnitsPerPixel => 2f * size / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            var local = new Vector3((screen.x - Screen.width / 2f) * UnitsPerPixel, (screen.y - Screen.height / 2f) * UnitsPerPixel, screen.z);
            return transform.position + local;
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var local = world - transform.position;
            return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
        }
    }
}
