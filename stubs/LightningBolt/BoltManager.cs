// Stand-in for the asset-store 2D lightning bolt system's BoltManager: a scene singleton that
// hands out pooled bolts between two points. Nothing is drawn; each bolt keeps its ends, colour
// and thickness and fades out at its fade rate, after which it goes back to the pool.
using System.Collections.Generic;
using UnityEngine;

public class BoltManager : MonoBehaviour
{
    public class Bolt
    {
        public Vector2 Start;
        public Vector2 End;
        public Color Color;
        public float Thickness;
        public float FadeRate;
        public float Alpha;
    }

    private static BoltManager _instance;

    private readonly List<Bolt> _active = new List<Bolt>();
    private readonly Stack<Bolt> _pool = new Stack<Bolt>();

    public static BoltManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BoltManager>();
                if (_instance == null)
                {
                    _instance = new GameObject("BoltManager").AddComponent<BoltManager>();
                }
            }
            return _instance;
        }
    }

    public int ActiveBoltCount
    {
        get { return _active.Count; }
    }

    public Bolt CreatePooledBolt(Vector2 source, Vector2 dest, Color color, float thickness, float fadeRate)
    {
        Bolt bolt = _pool.Count > 0 ? _pool.Pop() : new Bolt();
        bolt.Start = source;
        bolt.End = dest;
        bolt.Color = color;
        bolt.Thickness = thickness;
        bolt.FadeRate = fadeRate;
        bolt.Alpha = 1f;
        _active.Add(bolt);
        return bolt;
    }

    private void Update()
    {
        for (int i = _active.Count - 1; i >= 0; i--)
        {
            Bolt bolt = _active[i];
            bolt.Alpha -= bolt.FadeRate;
            if (bolt.Alpha <= 0f)
            {
                _active.RemoveAt(i);
                _pool.Push(bolt);
            }
        }
    }
}
