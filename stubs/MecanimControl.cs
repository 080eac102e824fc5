// Stand-in for MecanimControl, an outside animation component: the game only declares a field of this type.
using UnityEngine;

public class MecanimControl : MonoBehaviour
{
}
