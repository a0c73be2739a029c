// Stand-in for the ParticleScaler asset: only the particleScale field that the scan page's size
// buttons change.
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
    public float particleScale = 1.0f;
}
