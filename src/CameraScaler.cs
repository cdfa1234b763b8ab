/*
 * Zooms an orthographic camera out so that a sprite plus padding fits the view, running on Awake
 * and from the component's context menu.
 */
using UnityEngine;

public class CameraScaler : MonoBehaviour {

    [SerializeField]
    Camera _camera;

    [SerializeField]
    SpriteRenderer _sprite;

    [SerializeField]
    Vector2 _padding;

    [SerializeField]
    float _targetSize = 5;

    void Awake()
    {
        Recalculate();
    }

    [ContextMenu("Recalculate")]
    public void Recalculate()
    {
        var spriteSize = (Vector2)_sprite.bounds.size + _padding;
        var screenSize = new Vector2(_camera.orthographicSize * _camera.aspect, _camera.orthographicSize) * 2;
        // The larger of the width and height ratios decides the zoom. For example, size 5 and
        // aspect 2 give a 20x10 view. A 30x8 sprite then gives scale 1.5 and a new size of 7.5.
        var scale = Mathf.Max(spriteSize.x / screenSize.x, spriteSize.y / screenSize.y);

        // The size never drops below _targetSize, so a small sprite cannot zoom the camera in past
        // it.
        _camera.orthographicSize = Mathf.Max(_camera.orthographicSize * scale, _targetSize);
    }
}
