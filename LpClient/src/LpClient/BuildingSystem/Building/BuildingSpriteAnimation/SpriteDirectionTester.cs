/*
 * Drives a sprite direction component by hand. Each frame it pushes a changed Direction into
 * SpriteDirection. Pressing B spawns a projectile aimed along Direction, and holding the left
 * mouse button sets Direction from the mouse's converted world position.
 */
using LpClient.Combat;
using LpClient.Combat.Projectile;
using LpClient.NewInputSystem;
using UnityEngine;

namespace LpClient.BuildingSystem.Building.BuildingSpriteAnimation
{
    public class SpriteDirectionTester : MonoBehaviour
    {
        public AbstractSpriteDirection SpriteDirection;
        public GameObject ProjectilePrefab;

        Vector2 _lastDirection = Vector2.up;
        public Vector2 Direction = Vector2.down;


        void Update()
        {
            // _lastDirection is updated even when the target is inactive, so a change made then is
            // not reapplied later.
            if (_lastDirection != Direction) {
                if (SpriteDirection.gameObject.activeInHierarchy) {
                    SpriteDirection.SetDirection(Direction);
                }

                _lastDirection = Direction;
            }

            if (Input.GetKeyDown(KeyCode.B)) {
                var go = Instantiate(ProjectilePrefab, Direction / 2, Quaternion.identity);

                var pc = go.GetComponent<ProjectileComponent>();
                pc.SetTargetInfo(FPointConversionUtilities.Convert(Direction), 4, 1);
            }

            if (Input.GetMouseButton(0)) {
                var worldPos = NewInputController.ConvertWorldPosition(Input.mousePosition);
                Direction = worldPos;
            }
        }
    }
}
