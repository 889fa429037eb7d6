/*
 * Empty component; the tests read its inherited enabled flag.
 */
using UnityEngine;

public class PlayerFire : MonoBehaviour{
}
