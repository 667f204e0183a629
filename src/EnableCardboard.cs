using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the Cardboard toggle button: the sprite index eases between the first and last frame at
/// 15 frames per second, so the button animates instead of snapping.
/// </summary>
public class EnableCardboard : MonoBehaviour {

    public GameObject CameraGO;
    public Image CardboardButtonImage;
    public Sprite[] CardboardSprites;

    private float _spriteIndex;
    private bool _isCardboard;

    // Use this for initialization
    void Start () {
        // _isCardboard starts false, so the scene always opens with VR mode and head tracking
        // switched off.
        SwitchCardboard();
    }
	
	// Update is called once per frame
	void Update () {
        if (_isCardboard == true)
        {
            if (_spriteIndex < CardboardSprites.Length - 1)
                _spriteIndex += Time.deltaTime * 15;
            else
                _spriteIndex = CardboardSprites.Length - 1;
        }
        else
        {
            if (_spriteIndex > 0)
                _spriteIndex -= Time.deltaTime * 15;
            else
                _spriteIndex = 0;
        }

        // A long frame's step can overshoot either end, so the index is pinned before use.
        _spriteIndex = Mathf.Clamp(_spriteIndex, 0, CardboardSprites.Length - 1);
        CardboardButtonImage.sprite = CardboardSprites[(int)_spriteIndex];
    }

    public void CardboardButtonClicked()
    {
        _isCardboard = !_isCardboard;
        SwitchCardboard();

    }

    /// <summary>
    /// Each component is checked before use, so a camera that lacks any of them is left alone
    /// rather than throwing.
    /// </summary>
    void SwitchCardboard()
    {

        Cardboard _cardboard = CameraGO.GetComponent<Cardboard>();
        if (_cardboard != null)
        {
            //set the cardboard mode
            _cardboard.VRModeEnabled = _isCardboard;
            //enable/disable script depending on mode
            _cardboard.enabled = _isCardboard;

        }
        if (CameraGO.GetComponent<StereoController>() != null)
        {
            CameraGO.GetComponent<StereoController>().enabled = _isCardboard;
        }
        if (CameraGO.GetComponent<CardboardHead>() != null)
        {
            CameraGO.GetComponent<CardboardHead>().enabled = _isCardboard;
        }

    }

}
