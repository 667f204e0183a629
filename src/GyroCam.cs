/*
 * Orients the camera from the device gyroscope, or from mouse and touch drags when manual input is
 * on, which Awake forces when no gyroscope exists. Each frame Update picks a source rotation, then
 * blends between it and a fixed rotation set by HardSetRotation, weighted by _pctFolow. _pctFolow
 * eases toward 1 while FollowGyro is true and toward 0 otherwise. The blend is then pre-multiplied
 * by a 180° turn about y. SetManualInput seeds the manual angles from the current view, and
 * SetGyroInput starts a one-second blend back to the gyro.
 */
using UnityEngine;

public class GyroCam : MonoBehaviour {
    public bool ManualInput = false;

    public static GyroCam Instance;

    private bool _followGyro = true;
    public bool FollowGyro
    {
        get { return _followGyro; }
        set { _followGyro = value; }
    }

    public GameObject GyroButtonGO;

    void Awake()
    {
        Instance = this;
        Input.gyro.enabled = true;

        if (!SystemInfo.supportsGyroscope)
        {
            GyroButtonGO.SetActive(false);
            ManualInput = true;
        }
    }

    Quaternion startRot = Quaternion.Euler(0, 180, 0);
    /// <summary>
    /// Converts the gyro attitude into Unity's frame: the z and w components are negated and the
    /// result is tilted 90° about x.
    /// </summary>
    static Quaternion ConvertRotation(Quaternion q)
    {
        return Quaternion.Euler(90, 0, 0) * new Quaternion(q.x, q.y, -q.z, -q.w);
    }

    private float _stopManualTimer;
    private float _pctFolow = 1f;

    Quaternion _hardSetQuat = Quaternion.identity;
    public void HardSetRotation(Quaternion rot)
    {
        // _initRotation is applied again in Update, and two 180° turns about y cancel, so the
        // camera settles at rot itself.
        _hardSetQuat = _initRotation * rot;
        FollowGyro = false;
    }

    public void SetGyroInput()
    {
        if (ManualInput)
            _stopManualTimer = 1f;
    }

    public void SetManualInput()
    {
        if (ManualInput)
            return;

        _stopManualTimer = 0;
        ManualInput = true;


        Vector3 startEuler = transform.rotation.eulerAngles;
        startEuler = new Vector3(startEuler.x, startEuler.y + 180, startEuler.z);

        _manualGyro = Quaternion.Euler(startEuler);

        startEuler.z = 0;

        _manualEuler = startEuler;

        // eulerAngles gives 0–360, so a pitch such as 350 becomes -10 before it is clamped to ±90.
        if (_manualEuler.x > 90)
            _manualEuler.x -= 360;

        _manualEuler.x = Mathf.Clamp(_manualEuler.x, -90f, 90f);
    }

    Quaternion _initRotation = Quaternion.Euler(0, 180, 0);

    Vector3 _manualEuler = Vector3.zero;
    Quaternion _manualGyro = Quaternion.identity;

    Vector2 _prevInput;
    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _prevInput = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            // _prevInput is only set on press, so the offset is measured from the press point;
            // holding 100 px right at 60 fps turns yaw by about 0.33° per frame.
            Vector2 currInput = Input.mousePosition;
            Vector2 diff = currInput - _prevInput;

            if (ManualInput)
            {
                _manualEuler.y += diff.x * Time.deltaTime * 0.2f;
                _manualEuler.x -= diff.y * Time.deltaTime * 0.2f;
                _manualEuler.x = Mathf.Clamp(_manualEuler.x, -90f, 90f);
            }
        }

        Quaternion rot;
        if (ManualInput)
        {
            _manualGyro = Quaternion.Lerp(_manualGyro, Quaternion.Euler(_manualEuler), Time.deltaTime * 3);
            rot = _manualGyro;
            
            if (_stopManualTimer > 0)
            {
                _stopManualTimer -= Time.deltaTime;
                if (SystemInfo.supportsGyroscope)
                {
                    // The weight is the time left, so with 0.25 s to go the view is 75% gyro and
                    // 25% manual.
                    if (_stopManualTimer <= 1f)
                        rot = Quaternion.Lerp(ConvertRotation(Input.gyro.attitude), rot, _stopManualTimer);

                    if (_stopManualTimer <= 0)
                        ManualInput = false;
                }
            }
        }
        else
        {
            rot = ConvertRotation(Input.gyro.attitude);
        }

        if (FollowGyro && _pctFolow < 1f)
        {
            _pctFolow = Mathf.Lerp(_pctFolow, 1f, Time.deltaTime * 6);
            
            if (Mathf.Abs(_pctFolow - 1f) <= 0.001f)
                _pctFolow = 1f;
        }
        else if (!FollowGyro && _pctFolow > 0f)
        {
            _pctFolow = Mathf.Lerp(_pctFolow, 0f, Time.deltaTime * 6);

            if (Mathf.Abs(_pctFolow) <= 0.001f)
                _pctFolow = 0f;
        }

        _pctFolow = Mathf.Clamp01(_pctFolow);

        transform.rotation = _initRotation * Quaternion.Lerp(_hardSetQuat, rot, _pctFolow);

    }
}
