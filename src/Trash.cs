/*
 * Draws the trash target in one of three looks (disabled, enabled or highlighted) and shows how
 * many removals are used. IsEnabled stores the state and recolors both sprites, which lets a
 * highlight be undone by assigning the state again.
 */
using TMPro;
using UnityEngine;

public class Trash : MonoBehaviour {
	[SerializeField] SpriteRenderer _backgroundSpriteRenderer = default;
	[SerializeField] SpriteRenderer _iconSpriteRenderer = default;
	[SerializeField] Color _highlightedBackgroundColor = default;
	[SerializeField] Color _highlightedIconColor = default;
	[SerializeField] Color _disabledBackgroundColor = default;
	[SerializeField] Color _disabledIconColor = default;
	[SerializeField] Color _enabledBackgroundColor = default;
	[SerializeField] Color _enabledIconColor = default;
	[SerializeField] TextMeshPro _trashInfo = default;

	public TextMeshPro TrashInfo { get => _trashInfo; }
	
	[SerializeField] private bool _isEnabled = false;
	public bool IsEnabled {
		get => _isEnabled;
		set {
			_backgroundSpriteRenderer.color = value ? _enabledBackgroundColor : _disabledBackgroundColor;
			_iconSpriteRenderer.color = value ? _enabledIconColor : _disabledIconColor;
			_isEnabled = value;
		}
	}

	public void OnTetrimoEnter() {
		// A disabled trash never lights up, but leaving it still resets its colors.
		if (!IsEnabled) { return; }
		Highlight(true);
	}

	public void OnTetrimoExit() {
		Highlight(false);
	}

	private void Highlight(bool active) {
		if (active) {
			_backgroundSpriteRenderer.color = _highlightedBackgroundColor;
			_iconSpriteRenderer.color = _highlightedIconColor;
		} else {
			// Reassigning through the setter restores the enabled or disabled colors.
			IsEnabled = IsEnabled;
		}
	}

	public void UpdateTrashInfo(int removedTetrimos, int maxRemovedTetrimos) {
		// When the count reaches the cap the label shows Full; otherwise it shows a count such as
		// 2/3.
		if (removedTetrimos == maxRemovedTetrimos) {
			TrashInfo.text = "Full";
		} else {
			TrashInfo.text = $"{removedTetrimos}/{maxRemovedTetrimos}";
		}
	}
}
