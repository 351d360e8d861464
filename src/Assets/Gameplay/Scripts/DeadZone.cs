/*
 * Registers this collider with its inspector-set zone side at Start, so ball hits on it score.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class DeadZone : MonoBehaviour
{
    [SerializeField] private ZoneInfo _zoneInfo;

    private void Start()
    {
        ZoneVault.RegisterZone(GetComponent<Collider2D>(), _zoneInfo);
    }
}
