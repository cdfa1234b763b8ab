/*
 * A "+score" label: Show positions it, sets the text, fires the animator trigger and activates it,
 * and OnAnimationEnded hides it again.
 */
using TMPro;
using UnityEngine;

public class TetrimoPieceScoreIndicator : MonoBehaviour
{
    [SerializeField]
    private TMP_Text _label;

    private Animator _animator;

    public void Show(Vector3 position, int score)
    {
        this.transform.position = position;
        this._label.text = "+" + score;
        _animator = GetComponent<Animator>();
        _animator.SetTrigger(0);
        gameObject.SetActive(true);
    }

    private void OnAnimationEnded()
    {
        this.gameObject.SetActive(false);
    }
}
