using UnityEngine;

namespace PrineVia {
/// <summary>
/// Third-person camera and character parts: TBCameraManager and TBInputManager find them by type and
/// switch them on and off; scenes without a third-person character hold none.
/// </summary>
public class TB3rdPersonFollowCam : MonoBehaviour {
}

public class TBThirdPersonCharacterController : MonoBehaviour {
}

public class TBThirdPersonCharacterInput : MonoBehaviour {
}
}
