/*
 * Shows a ring particle effect and a blinking tint on the orbit ring of a selected alliance
 * station. DisplayStationEffect reads textures and tints from the AllianceStation shape entry
 * matching the station's subtype and derives the ring from its slot index. It then clears any
 * previous effect and starts one coroutine that spawns the RingEffect and another that blinks the
 * ring's material. A selection cancel or the next display call ends both through the shared
 * _isBlinking flag and _currentRingEffect. If the ring's renderers are destroyed mid-blink, the
 * effect is shown again on the station's new view.
 */
using System;
using System.Collections;
using System.Linq;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.Utility.Generic;
using UnityEngine;
using Events = LpClient.GameEvents.Events;
using GalaxyObjectType = CommonData.TypeEnums.GalaxyObjectType;
using GalaxyObjectShapeShifter = LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShapeShifter;
using AllianceStationShape = LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.AllianceStationShape;
using Conf = Common.Constants.Conf;
using AllianceOrbitCalculator = Common.Logic.AllianceOrbitCalculator;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module
{
	public class StationEffectHandler : MonoBehaviour
	{
		public GameObject AllianceRingEffect;

		/// <summary>
		/// Indexed by ring index, like RingEffectRadius, so each needs an entry for every ring a
		/// station can sit on.
		/// </summary>
		public float[] EmissionRate;
		public float[] RingEffectRadius;
		public float BlinkingSpeed;

		private RingEffect _currentRingEffect;

		private bool _isBlinking;

		/// <summary>
		/// A cancelled selection tears down both the ring effect and the blink.
		/// </summary>
		private void Start () {
			Events.AddListener<GameEvent.GalaxyObjectSelectionCancelled>(HandleGalaxyObjectSelectionCancelled);
		}

		public void DisplayStationEffect (GalaxyObject view) {
			Texture[] stationRingEffectTexture = GetStationRingEffectTexture((AllianceStationType)view.Data.SubType);
			if (stationRingEffectTexture == null || stationRingEffectTexture.Length == 0) {
				return;
			}

			Color stationRingParticleTint = GetStationRingParticleTint((AllianceStationType)view.Data.SubType);
			int ringIndex = GetStationRingIndex(view.Data.SlotIndex);
			Transform effectContainer = GetStationRingEffectContainer(view);
			Color stationRingEffectTint = GetStationRingEffectTint((AllianceStationType)view.Data.SubType);

			// All three start in the same frame: the destroy clears the flag and queues the old
			// effect for destruction, and the spawn coroutine waits for that before creating the
			// new one.
			StartCoroutine(DestroyExistingRingEffect());
			StartCoroutine(DisplayStationRingEffectCoroutine(effectContainer, stationRingEffectTexture, stationRingParticleTint, ringIndex));
			StartCoroutine(DisplayStationRingBlinkingEffect(view, ringIndex, stationRingEffectTint));
		}

		private IEnumerator DisplayStationRingBlinkingEffect (GalaxyObject view, int ringIndex, Color effectTint) {
			// Waiting a little to let the ring be rendered.
			yield return null;

			Guid targetId = view.Data.TargetId;
			MeshRenderer[] ringRenderers = view.GetRingRenderers(ringIndex);
			// A copy of the first renderer's material is tinted and shared by all this ring's
			// renderers so other rings are untouched; the original is restored afterward.
			Material oldMaterial = ringRenderers[0].sharedMaterial;
			Material newMaterial = new Material(oldMaterial);
			newMaterial.color = effectTint;

			_isBlinking = true;

			foreach (MeshRenderer ringRenderer in ringRenderers) {
				ringRenderer.sharedMaterial = newMaterial;
			}

			float time = 0;
			bool isAreaRefreshed = false;
			while (_isBlinking) {
				// A destroyed renderer means the map area was rebuilt, so the loop stops and the
				// effect is shown again on the new view.
				if (ringRenderers.Any(ringRenderer => ringRenderer == null)) {
					isAreaRefreshed = true;
					break;
				}

				// Get the sine wave between 1 and 0.6.
				float multiValue = 1 - (Mathf.Sin(time * BlinkingSpeed) + 1) / 5;

				// Only RGB are scaled from the original tint, keeping its alpha; one brightness
				// cycle takes 2π / BlinkingSpeed seconds, about 3.14 s at speed 2.
				Color newColor = newMaterial.color;
				newColor.r = effectTint.r * multiValue;
				newColor.g = effectTint.g * multiValue;
				newColor.b = effectTint.b * multiValue;
				newMaterial.color = newColor;

				time += Time.deltaTime;
				yield return null;
			}

			foreach (MeshRenderer ringRenderer in ringRenderers) {
				if (ringRenderer != null) {
					ringRenderer.sharedMaterial = oldMaterial;
				}
			}

			// The copied material is destroyed after the renderers still alive have their original
			// material back.
			Destroy(newMaterial);

			if (isAreaRefreshed) {
				GalaxyObject newView = GetNewView(targetId);
				if (newView != null) {
					DisplayStationEffect(newView);
				}
			}
		}

		/// <summary>
		/// Null when the alliance has no children or none has the target id.
		/// </summary>
		private GalaxyObject GetNewView (Guid targetId) {
			var children = MapManager.Instance.ObjectRepositoryExtensionOwn.GetChildrenOfOwnAllianceObject();
			return children == null ? null : children.Values.FirstOrDefault(galaxyObject => galaxyObject.Data.TargetId == targetId);
		}

		private IEnumerator DisplayStationRingEffectCoroutine (Transform container, Texture[] effectTexture, Color particleTint,
			int ringIndex) {
			// Unity destroys objects at the end of the frame, so this waits until the previous
			// effect is gone before spawning.
			while (_currentRingEffect != null) {
				yield return null;
			}

			_currentRingEffect = Instantiate(AllianceRingEffect).GetComponent<RingEffect>();
			_currentRingEffect.transform.SetParent(container, false);
			_currentRingEffect.SetTexture(effectTexture);
			_currentRingEffect.SetParticleTint(particleTint);
			// With a null container the effect has no parent.
			_currentRingEffect.SetRadius(RingEffectRadius[ringIndex]);
			_currentRingEffect.SetEmissionRate(EmissionRate[ringIndex]);
		}

		private void HandleGalaxyObjectSelectionCancelled (GameEvent.GalaxyObjectSelectionCancelled e) {
			StartCoroutine(DestroyExistingRingEffect());
		}

		/// <summary>
		/// Clearing the flag ends any running blink loop on its next frame, which then restores the
		/// original materials.
		/// </summary>
		private IEnumerator DestroyExistingRingEffect () {
			_isBlinking = false;

			if (_currentRingEffect != null) {
				Destroy(_currentRingEffect.gameObject);
			}

			yield return null;
		}

		/// <summary>
		/// The three lookups share one pattern: the first graphics entry with a matching subtype,
		/// else white here, null textures or black.
		/// </summary>
		private Color GetStationRingParticleTint (AllianceStationType stationType) {
			var shape = GalaxyObjectShapeShifter.Instance.GetShapeShifter(GalaxyObjectType.AllianceStation) as AllianceStationShape;
			if (shape != null) {
				AllianceStationShape.StationGraphics[] graphics = shape.Graphics;
				foreach (var stationGraphics in graphics) {
					if (stationGraphics.SubType == stationType) {
						return stationGraphics.AllianceRingParticleTint;
					}
				}
			}

			return Color.white;
		}

		private Texture[] GetStationRingEffectTexture (AllianceStationType stationType) {
			var shape = GalaxyObjectShapeShifter.Instance.GetShapeShifter(GalaxyObjectType.AllianceStation) as AllianceStationShape;
			if (shape != null) {
				AllianceStationShape.StationGraphics[] graphics = shape.Graphics;
				foreach (var stationGraphics in graphics) {
					if (stationGraphics.SubType == stationType) {
						return stationGraphics.AllianceRingEffectTexture;
					}
				}
			}

			return null;
		}

		private Color GetStationRingEffectTint (AllianceStationType stationType) {
			var shape = GalaxyObjectShapeShifter.Instance.GetShapeShifter(GalaxyObjectType.AllianceStation) as AllianceStationShape;
			if (shape != null) {
				AllianceStationShape.StationGraphics[] graphics = shape.Graphics;
				foreach (var stationGraphics in graphics) {
					if (stationGraphics.SubType == stationType) {
						return stationGraphics.AllianceRingEffectTint;
					}
				}
			}

			return Color.black;
		}

		/// <summary>
		/// Slots below MaxRelic use ring 0; later slots fill rings of MaxSlotsInNormalOrbit each.
		/// With MaxRelic 4 and 6 slots per orbit, slots 4 to 9 give ring 1 and slot 10 gives
		/// (10-4)/6+1 = 2.
		/// </summary>
		private int GetStationRingIndex (byte slotIndex) {
			int maxRelic = Conf.Instance.AllianceConstant.MaxRelic;
			return slotIndex < maxRelic ? 0 : (slotIndex - maxRelic) / AllianceOrbitCalculator.MaxSlotsInNormalOrbit + 1;
		}

		/// <summary>
		/// Null when the station has no master object.
		/// </summary>
		private Transform GetStationRingEffectContainer (GalaxyObject view) {
			GalaxyObject rootParent = view.Data.GetMasterAllianceObject as GalaxyObject;
			return rootParent != null ? rootParent.AllianceSlotManager.transform : null;
		}
	}
}
