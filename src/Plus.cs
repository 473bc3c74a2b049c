using DG.Tweening;
using EZ_Pooling;
using TMPro;
using UnityEngine;

/// <summary>
/// The "+N" over a butterfly: floats up and fades, then goes back to its pool.
/// </summary>
public class Plus : MonoBehaviour
{
    public TextMeshPro label;

    public void Show(double amount)
    {
        label.text = "+" + amount.ToCurrency();
        label.color = Color.white;
        transform.DOLocalMoveY(transform.localPosition.y + 1, 1);
        label.DOFade(0, 1).OnComplete(() => EZ_PoolManager.Despawn(transform));
    }
}
