/*
 * Keeps recent effect controllers docked at a fixed list of positions, at most one per position.
 * AddEffect drops destroyed entries and appends the new effect. If the list then exceeds the
 * positions, it keeps the first entries in list order and calls Finish on the rest. It then
 * parents each kept effect to its position at zero local offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogEffect : MonoBehaviour
{
    private float _updateTime;
    [SerializeField]
    private List<Transform> _poses = new List<Transform>();

    private List<EffectController> _effectControllers = new List<EffectController>();

    public void AddEffect(EffectController effect)
    {
        gameObject.SetActive(true);
        List<EffectController> backUp = new List<EffectController>();

        // Unity-destroyed controllers compare equal to null, so this pass removes them before the
        // count is taken.
        foreach (EffectController controller in _effectControllers)
        {
            if (controller == null)
                continue;

            backUp.Add(controller);
        }
        _effectControllers.Clear();

        foreach (EffectController controller in backUp)
        {
            _effectControllers.Add(controller);
        }

        _effectControllers.Add(effect);

        int count = _effectControllers.Count;
        int maxCount = _poses.Count;

        // With 3 positions and 3 live effects plus the new one, the first three in the list are
        // kept and Finish runs on the fourth.
        if (count > _poses.Count)
        {
            backUp.Clear();

            for (int i = 0; i < maxCount; ++i)
            {
                backUp.Add(_effectControllers[0]);
                _effectControllers.RemoveAt(0);
            }

            foreach (EffectController controller in _effectControllers)
            {
                controller.Finish();
            }
            _effectControllers.Clear();

            foreach (EffectController controller in backUp)
            {
                _effectControllers.Add(controller);
            }
        }

        for (int i = 0; i < maxCount; ++i)
        {
            if (i >= _effectControllers.Count)
                break;

            if (_effectControllers[i] == null)
                continue;

            // Entry i docks at position i, so list order decides placement.
            _effectControllers[i].transform.parent = _poses[i];
            _effectControllers[i].transform.localPosition = Vector3.zero;
        }

        _updateTime = 0;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        _updateTime += InGameManager.Instance.DeltaTime;
    }
}
