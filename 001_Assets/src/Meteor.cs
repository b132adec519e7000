/*
 * Wraps a meteor sprite. It keeps a type number used for matching, a selection indicator whose
 * active state is the selected flag, and the renderer's sorting order, and it starts an endless
 * slow spin when created.
 */
using UnityEngine;
using DG.Tweening;
using SelbeRio.Visual;

public class Meteor : MonoBehaviour
{
    public int meteorType;
    public GameObject selectionIndicator;

    [ReadOnly] public Vector3 movingTo;

    private SpriteRenderer sRenderer;

    private bool _Selectable = true;

    /// <summary>
    /// A meteor without an indicator reports false and ignores writes, so click handling, which
    /// checks Selectable first, never reaches Selected on it.
    /// </summary>
    public bool Selectable
    {
        get
        {
            if (selectionIndicator == null) return false;
            return _Selectable;
        }
        set
        {
            if (selectionIndicator != null) _Selectable = value;
        }
    }

    public bool Selected
    {
        get
        {
            return selectionIndicator.activeSelf;
        }
        set
        {
            selectionIndicator.SetActive(value);
        }
    }

    public int sortOder
    {
        get { return sRenderer.sortingOrder; }
        set { sRenderer.sortingOrder = value; }
    }

    private void Awake()
    {
        sRenderer = gameObject.GetComponent<SpriteRenderer>();
        // 360 / 8 is integer division: 45 degrees every 3 seconds, repeated forever.
        if (_Selectable) transform.DOBlendableRotateBy(new Vector3(0, 0, 360 / 8), 3, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
    }
}
