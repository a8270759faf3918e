/*
 * Recolors the mesh to one random entry of possibleColors each time it leaves the pool, swapping
 * in a per-color vertex color array built once in Awake.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MeshColorizer : MonoBehaviour, TileStateController
{

    private MeshFilter meshFilter;
    public List<Color> possibleColors;
    private Dictionary<Color, Color[]> colorsToArrays = new Dictionary<Color, Color[]>();
    private Color[] vertexColors;
    private Color usingColor;

    private void Awake()
    {
        meshFilter = GetComponent<MeshFilter>();
        foreach (Color c in possibleColors)
        {
            // Arrays are sized to the vertex count at Awake; a color listed twice keeps one array.
            vertexColors = initColorArray(c, meshFilter.mesh.vertexCount);
            colorsToArrays[c] = vertexColors;
        }
    }

    private Color[] initColorArray(Color c, int count)
    {
        Color[] colorArray = new Color[count];

        for (int index = 0; index < count; index++)
        {
            colorArray[index] = c;
        }

        return colorArray;
    }

    private void UpdateColor()
    {
        // The upper bound is exclusive, so every index can be picked; an empty list throws on the
        // lookup.
        usingColor = possibleColors[UnityEngine.Random.Range(0, possibleColors.Count)];
        if (meshFilter && meshFilter.mesh && colorsToArrays[usingColor] != null)
        {
            meshFilter.mesh.colors = colorsToArrays[usingColor];
        }
    }

    public void OnPoolRemoval()
    {
        UpdateColor();
    }

    public void OnPoolReturn()
    {
    }
}
