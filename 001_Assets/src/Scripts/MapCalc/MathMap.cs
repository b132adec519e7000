/*
 * Links a clickable map to its calculation display, answer fly target and sprite renderer, which
 * RegionCalc tints.
 */
using UnityEngine;

public class MathMap : MonoBehaviour
    {
        public CalculationDiplay calc;
        public Transform flyTarget;

        public SpriteRenderer sRenderer;
        void Awake()
        {
            sRenderer = gameObject.GetComponent<SpriteRenderer>();
        }
    }
