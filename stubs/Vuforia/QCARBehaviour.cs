// Stand-in for Vuforia's QCARBehaviour and DefaultInitializationErrorHandler (the AR camera device is not rebuilt): plain types.
using UnityEngine;

public class QCARBehaviour : MonoBehaviour {
}

public class DefaultInitializationErrorHandler : MonoBehaviour {
}
