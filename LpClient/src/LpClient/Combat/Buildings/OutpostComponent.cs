namespace LpClient.Combat.Buildings
{
    #region Usings

    using System;

    using global::Combat;

    using LpClient.AllianceStation;
    using LpClient.Combat.DeploymentCircle;
    using LpClient.GameEvents;
    using LpClient.Utility;

    using UnityEngine;

    #endregion

    /// <summary>
    /// Behaviour of the outpost component.
    /// </summary>
    public class OutpostComponent : BuildingComponent, IOutpostView
    {
        #region Fields

        /// <summary>
        /// The effect prefab to use.
        /// </summary>
        public GameObject EffectPrefab;

        /// <summary>
        /// The size of the outpost effect.
        /// </summary>
        public float EffectSize = 1.5f;

        /// <summary>
        /// The deployment circle component.
        /// </summary>
        public DeploymentCircleComponent DeploymentCircleComponent;

        /// <summary>
        /// The deployment circle material to change.
        /// </summary>
        public Renderer DeploymentCircleMaterial;

        /// <summary>
        /// The color of an not captured enemy outpost.
        /// </summary>
        public Color EnemyNotCapturedColor;

        /// <summary>
        /// The color of an not captured own outpost.
        /// </summary>
        public Color OwnNotCapturedColor;

        /// <summary>
        /// The color of a captured outpost.
        /// </summary>
        public Color CapturedColor;

        /// <summary>
        /// The alliance color controller.
        /// </summary>
        public AllianceColorController AllianceColorController;

        /// <summary>
        /// The sprite renderer of the outpost.
        /// </summary>
        public SpriteRenderer SpriteRenderer;

        /// <summary>
        /// Created lazily on the first capture and then reused; it stays null until the outpost has
        /// been captured at least once.
        /// </summary>
        private GameObject _effect;

        #endregion

        #region Methods

        /// <summary>
        /// Picks the initial colour by comparing the selected galaxy object's alliance with the
        /// player's own alliance; a mismatch means this battle is an attack.
        /// </summary>
        private void Awake()
        {
            bool isAttack = ClientCache.CurrentSelectedGalaxyObjectAllianceId != ClientCache.OwnPlayer.AllianceId;

            this.TurnToNotCapturedGraphic(isAttack);
        }
        #endregion

        #region communication with outside

        /// <summary>
        /// Turns the object into a not captured graphic state.
        /// Also often called if an outpost has lost to solely change the texture;
        /// </summary>
        /// <param name="isAttack">If true, the red version is used.</param>
        public override void TurnToNotCapturedGraphic(bool isAttack)
        {
            // The effect may not exist yet, because only a capture creates it, so the null check
            // lets this run safely before any capture.
            if (this._effect != null)
            {
                this._effect.SetState(false);
            }

            if (isAttack)
            {
                this.DeploymentCircleMaterial.material.SetColor("_Color", this.EnemyNotCapturedColor);
            }
            else
            {
                this.DeploymentCircleMaterial.material.SetColor("_Color", this.OwnNotCapturedColor);
            }

            // A wave multiplier of zero stills the circle's wave animation; a capture sets it back
            // to 1.
            this.DeploymentCircleMaterial.material.SetFloat("_WaveMulti", 0);
        }

        /// <summary>
        /// Called if the outposts gets captured.
        /// </summary>
        public override void TurnToCapturedGraphic()
        {
            // The effect is instantiated only once, so later captures just re-enable the same
            // object instead of stacking copies.
            if (this._effect == null)
            {
                this._effect = UnityEngine.Object.Instantiate(this.EffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                this._effect.transform.parent = transform;
                // The offset and the 180 degree turn on Y place the effect just in front of the
                // sprite, facing the camera; all values are local to this outpost.
                this._effect.transform.localPosition = new Vector3(-0.05f, 0, -0.5f);
                this._effect.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                this._effect.transform.localScale = new Vector3(this.EffectSize, this.EffectSize, this.EffectSize);
            }

            this.DeploymentCircleMaterial.material.SetColor("_Color", this.CapturedColor);
            this.DeploymentCircleMaterial.material.SetFloat("_WaveMulti", 1f);

            // Called after the null branch, so the effect always exists by this point.
            this._effect.SetState(true);
        }

        /// <summary>
        /// Sets the outpost as captured.
        /// </summary>
        /// <param name="captured">
        /// If true, the outpost will be set as captured.
        /// </param>
        /// <param name="isAttack">Flag if its an enemy outpost or an own outpost</param>
        public void SetAsCaptured(bool captured, bool isAttack)
        {
            if (captured)
            {
                TurnToCapturedGraphic();
            }
            else
            {
                TurnToNotCapturedGraphic(isAttack);
            }
        }

        /// <summary>
        /// Returns the assigned component as its view interface; this is null if the inspector
        /// field was left empty.
        /// </summary>
        public IDeploymentCircleView GetDeploymentCircleView()
        {
            return DeploymentCircleComponent;
        }

        #endregion
    }
}
