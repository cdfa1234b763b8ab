/*
 * Keeps a single ComboText instance, created inactive under this object at Start. Each
 * ShowComboText call reuses it with a randomly chosen sprite and plays a randomly chosen clip
 * through the sound manager. IsShowing reports whether that instance is currently active.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenleRix;
using System.Linq;

public class ComboTextSpawner : Singleton<ComboTextSpawner>
{
    [SerializeField] private ComboText _prefab;
    private ComboText _instance;

    [SerializeField] private List<Sprite> _textGraphics = new List<Sprite>();
    [SerializeField] private List<AudioClip> _sfx = new List<AudioClip>();

    public bool IsShowing => _instance != null && _instance.gameObject.activeSelf;

    private void Start()
    {
        _instance = Instantiate(_prefab, transform);
        _instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Must run after Start, because _instance stays null until Start has created it.
    /// </summary>
    public void ShowComboText()
    {
        _instance.Show(_textGraphics.ElementAt(SkillzCrossPlatform.Random.Range(0, _textGraphics.Count)));
        SoundsManager.instance.Play(_sfx.ElementAt(SkillzCrossPlatform.Random.Range(0, _sfx.Count)));
    }
}
