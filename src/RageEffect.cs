/*
 * Tints every vertex of this object's mesh with one colour built from a list of countdown timers.
 * AddAplha starts a timer at lifeSpan. Tick, run on enable and every frame, lowers all timers by
 * the frame time, drops expired ones and recomputes the colour. Each live timer is sampled in
 * baseGradient, the samples are combined additively or as stacked layers, and the alpha is scaled
 * by alphaMultiplier. Pressing Space also calls AddAplha.
 */
using UnityEngine;
using System.Collections.Generic;

public class RageEffect : MonoBehaviour
{
    [SerializeField]
    private float lifeSpan;
    [SerializeField]
    private bool additive;
    [SerializeField]
    private Gradient baseGradient;

    private Mesh cachedMesh;
    private MeshRenderer cachedRenderer;

    [SerializeField]
    private float alphaMultiplier = 1.0f;

    private List<float> timers = new List<float>();

    public Mesh CachedMesh
    {
        get
        {
            if (cachedMesh == null)
            {
                // Reading MeshFilter.mesh gives this object its own mesh instance, so the colour
                // writes do not change the shared mesh asset.
                cachedMesh = GetComponent<MeshFilter>().mesh;
            }
            return cachedMesh;
        }
    }

    public MeshRenderer CachedRenderer
    {
        get
        {
            if (cachedRenderer == null)
            {
                cachedRenderer = GetComponent<MeshRenderer>();
            }
            return cachedRenderer;
        }
    }

    private void OnEnable()
    {
        Tick();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            AddAplha();
        }

        Tick();
    }

    public void AddAplha()
    {
        timers.Add(lifeSpan);
    }

    private void Tick()
    {
        UpdateTimers(Time.deltaTime);
        SetColor(CalculateColor());
    }

    private void UpdateTimers(float dt)
    {
        // Removal shifts later entries down, so i steps back to revisit the same index. Only
        // negative timers are removed, so a timer at exactly 0 survives one more frame.
        for (int i = 0; i < timers.Count; i++)
        {
            timers[i] -= dt;
            if (timers[i] < 0.0f)
            {
                timers.RemoveAt(i);
                i--;
            }
        }
    }

    private Color CalculateColor()
    {
        // Non-additive alpha starts from the product's identity, additive from the sum's.
        var a = additive ? 0.0f : 1.0f;
        var result = new Color(0f, 0f, 0f, 0f);
        for (int i = 0; i < timers.Count; i++)
        {
            if (!additive)
            {
                // Alpha combines like stacked layers: two samples of 0.5 leave a transparency
                // product of 0.25, giving a final alpha of 0.75.
                a *= (1 - baseGradient.Evaluate(timers[i]).a);
                result *= baseGradient.Evaluate(timers[i]);
            }
            else
            {
                a += baseGradient.Evaluate(timers[i]).a;
                result += baseGradient.Evaluate(timers[i]);
            }
        }

        if (!additive)
        {
            result.a = 1.0f - a;
        }
        else
        {
            // Colour channels are averaged over the live timers while alpha is summed, so two
            // samples with alpha 0.6 give 1.2 before the multiplier. With no timers, alpha stays
            // 0.
            if (timers.Count > 0)
            {
                result /= timers.Count;
            }
            result.a = a;
        }

        result.a *= alphaMultiplier;
        
        return result;
    }

    private void SetColor(Color color)
    {
        // Builds a new colour array sized to the vertex count on each call and assigns it whole,
        // because Mesh.colors must match the vertex count.
        var vertices = CachedMesh.vertices;
        var colors = new Color[vertices.Length];

        for (int i = 0; i < vertices.Length; i++)
        {
            colors[i] = color;
        }

        CachedMesh.colors = colors;
    }
}
