/*
 * Keeps a target object active only while a chosen trick button is unused. Start applies the
 * button's current IsUsed state, and after that each use-state event from the button applies it
 * again until OnDestroy unsubscribes.
 */
using UnityEngine;

/// <summary>
/// 检查是否已经选择了Trick
/// 已选择则禁用当前的指定 Object
/// </summary>
public class DisableIfTrickUsed : MonoBehaviour {

    /// <summary>
    /// 指定的Trick
    /// </summary>
    [SerializeField]
    private TrickSelectButton _trickButton;

    /// <summary>
    /// 需要禁用的对象
    /// </summary>
    [SerializeField]
    private GameObject _objectToDisable;

    private void Awake()
    {
        // 监听Trick变化
        _trickButton.TrickSelectButtonUseStateSet += TrickButton_TrickSelectButtonUseStateSet;
    }

    private void Start()
    {
        _objectToDisable.SetActive(!_trickButton.IsUsed);
    }

    private void TrickButton_TrickSelectButtonUseStateSet(object sender, TrickSelectButtonUsedEventArgs e)
    {
        _objectToDisable.SetActive(!e.IsUsed);
    }

    private void OnDestroy()
    {
        if (_trickButton != null)
        {
            _trickButton.TrickSelectButtonUseStateSet -= TrickButton_TrickSelectButtonUseStateSet;
        }
    }
}
