// The maker's runtime library, SelbeRio.Visual, written from its callers: sequences of sprites shown one at a time,
// grids, particle effects that report their end, and geometry helpers.
using System;
using UnityEngine;

namespace SelbeRio.Visual
{
    /// <summary>Shows one of its direct children at a time.</summary>
    public class ObjectSequence : MonoBehaviour
    {
        [SerializeField] uint currentChildIndex;

        public GameObject[] children
        {
            get
            {
                GameObject[] result = new GameObject[transform.childCount];
                for (int i = 0; i < result.Length; i++) result[i] = transform.GetChild(i).gameObject;
                return result;
            }
        }

        public uint CurrentChildIndex => currentChildIndex;

        public GameObject CurrentChild => children[currentChildIndex];

        void Awake()
        {
            setCurrentChildIndex(currentChildIndex);
        }

        public void setCurrentChildIndex(int index) => setCurrentChildIndex((uint)index);

        public void setCurrentChildIndex(uint index)
        {
            GameObject[] all = children;
            GameObject shown = all[index];
            currentChildIndex = index;
            foreach (GameObject child in all) child.SetActive(child == shown);
        }
    }

    /// <summary>A row of sequences, such as the digits of one number.</summary>
    [Serializable]
    public class MultiDimensionalSpriteArray
    {
        public ObjectSequence[] elements;

        public ObjectSequence this[int index] => elements[index];
    }

    /// <summary>Rows of cells.</summary>
    public class GridRep : MonoBehaviour
    {
        [Serializable]
        public class Row
        {
            public GameObject[] elements;

            public GameObject this[int index] => elements[index];
        }

        public Row[] gridRows;

        public Row this[int index] => gridRows[index];

        public int Length => gridRows.Length;
        public int rows => gridRows.Length;
        public int cols => gridRows[0].elements.Length;
    }

    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);

        public event ParticlySystemDoneDelegate ParticleSystemDone;

        protected void RaiseParticleSystemDone()
        {
            ParticleSystemDone?.Invoke(this);
        }
    }

    /// <summary>Reports once the ParticleSystem on its object has stopped, then destroys its object.</summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        bool done;

        void Update()
        {
            if (done || GetComponent<ParticleSystem>().IsAlive()) return;
            done = true;
            RaiseParticleSystemDone();
            Destroy(gameObject);
        }
    }

    public static class Geom
    {
        public static Vector3 getMidPont(Vector3 a, Vector3 b) => (a + b) / 2;

        /// <summary>An impulse of force on obj's Rigidbody2D, from "from" towards "to".</summary>
        public static void launchObj(GameObject obj, Vector3 from, Vector3 to, float force)
        {
            Vector2 direction = (to - from).normalized;
            obj.GetComponent<Rigidbody2D>().AddForce(direction * force, ForceMode2D.Impulse);
        }
    }
}

namespace SelbeRio.Visual.Converter
{
}
