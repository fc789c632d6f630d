/*
 * Pooled backdrop that turns an integer seed into a random arrangement of nebula sprites. Setting
 * Seed reseeds the generator and runs InitializeNebula, which hides every sprite, picks a subset
 * by nebulaChance, then flips, shifts, tints and layers each pick before showing it. Reset puts
 * the transforms back to a fixed baseline, which matters because the layout step flips and offsets
 * relative to the current transform.
 */
using System.Collections.Generic;
using System.Linq;
using Common.MathUtils;
using LpClient.Utility.Pooling;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects
{
	public class NebulaObject : PoolObject
	{
		public Transform[] Nebulas;
		private const int InitialCapacity = 32;

		private List<Transform> _nebulaPool;
		private List<Transform> _nebulaCombination;
		private List<int> _layerPool;
		private int _seed;

		public float nebulaChance = 0.3f;
		private int startingLayer = 3;

		private readonly Common.MathUtils.Random _random = new Common.MathUtils.Random();

		protected override void Awake()
		{
			base.Awake();

			_nebulaPool = Nebulas.ToList();
			_nebulaCombination = new List<Transform>(InitialCapacity);
			_layerPool = new List<int>(InitialCapacity);
		}

		public int Seed
		{
			get { return _seed; }
			set
			{
				// Assigning the current value does nothing; since _seed starts at 0 and Reset sets
				// it to 0, a seed of 0 never triggers a layout.
				if (_seed == value)
					return;

				_seed = value;
				InitializeNebula();
			}
		}

		private void InitializeNebula()
		{
			_random.Initialize(_seed);

			//ensure all nebulas is disabled and randomly choose combination
			_nebulaCombination.Clear();
			foreach (Transform nebula in _nebulaPool)
			{
				nebula.gameObject.SetActive(false);
				if (_random.NextDouble() < nebulaChance)
					_nebulaCombination.Add(nebula);
			}

			//randomize and list order for z axis
			_layerPool.Clear();
			// One sorting order is drawn per chosen nebula, starting at startingLayer; values may
			// repeat, but each pool entry is removed once used.
			while (_layerPool.Count < _nebulaCombination.Count)
				_layerPool.Add(_random.Next(startingLayer, 1000));

			foreach (Transform nebula in _nebulaCombination)
			{
				float flipOption = (float)_random.NextDouble();

				// The first branch keeps the scale as is; the others mirror on x, on y or on both.
				if (flipOption > 0.75)
					nebula.localScale = new Vector3(nebula.localScale.x, nebula.localScale.y, nebula.localScale.z);
				else if (flipOption > 0.50)
					nebula.localScale = new Vector3(-nebula.localScale.x, nebula.localScale.y, nebula.localScale.z);
				else if (flipOption > 0.25)
					nebula.localScale = new Vector3(nebula.localScale.x, -nebula.localScale.y, nebula.localScale.z);
				else
					nebula.localScale = new Vector3(-nebula.localScale.x, -nebula.localScale.y, nebula.localScale.z);

				// X and y shift from their current values, so repeated layouts without Reset drift
				// further; z is set outright.
				nebula.localPosition = new Vector3(nebula.localPosition.x + _random.Next(-50, 50),
					nebula.localPosition.y + _random.Next(-50, 50), _random.Next(30, 50));

				//pick one from layer pool
				int layerOption = _random.Next(0, _layerPool.Count);
				var nebulaSpriteRenderer = nebula.GetComponent<SpriteRenderer>();

				// Each channel is halved and lifted, so a draw of 0.2 gives 0.6 and tints stay
				// light.
				nebulaSpriteRenderer.color = new Color((float)_random.NextDouble() / 2 + 0.5f, (float)_random.NextDouble() / 2 + 0.5f, (float)_random.NextDouble() / 2 + 0.5f);
				nebulaSpriteRenderer.sortingOrder = _layerPool[layerOption];
				_layerPool.RemoveAt(layerOption);
				nebula.gameObject.SetActive(true);
			}
		}

		protected override void Reset()
		{
			_seed = 0;

			foreach (Transform nebula in _nebulaPool)
			{
				nebula.localScale = new Vector3(10f, 10f, 10f);
				nebula.localPosition = new Vector3(0, 0, 30);
			}
		}
	}
}
