/*
 * Keeps this object directly above the object tagged "player". Each late frame it looks the player
 * up again, moves to the player's x and z at a fixed 50 units higher, and turns to match the
 * player's yaw while keeping its own pitch and roll.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        [SerializeField] private float height = 5.0f;
        [SerializeField] private float heightDamping;
        [SerializeField] private float rotationDamping;

        private Transform target;

        // Use this for initialization
        private void Start()
        {
            var player = GameObject.FindWithTag("player");
            target = player ? player.transform : null;
        }


        private void LateUpdate()
        {
            var player = GameObject.FindWithTag("player");
            target = player ? player.transform : null;
            // If no object has the tag this frame, the camera stays where it was.
            if (!target)
                return;

            var changeY = 50;
            // For example, a player at y = 2 puts the camera at y = 52.
            var y = target.position.y + changeY;
            transform.position = target.position;
            transform.position = new Vector3(transform.position.x, y, transform.position.z);

            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,
                target.localEulerAngles.y,
                transform.localEulerAngles.z);
        }
    }
}
