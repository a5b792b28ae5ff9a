// The stand-in for the Unity engine: LineRenderer. It holds its points and widths and draws nothing.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        public float startWidth = 1f;
        public float endWidth = 1f;

        Vector3[] positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count)
        {
            Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < positions.Length)
            {
                positions[index] = position;
            }
        }
    }
}
