// Stand-in for NGUI's UIButton: only its presence and `enabled` are used; the host sends the click messages.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
