// A plain stand-in for the Cardboard SDK's camera components: they hold their switches and no more;
// there is no stereo rendering and no head tracking here.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public bool VRModeEnabled;
}

public class StereoController : MonoBehaviour
{
}

public class CardboardHead : MonoBehaviour
{
}
