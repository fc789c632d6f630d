/*
 * Limits how many instances of certain sound effects may play at once. Each SoundCap counts active
 * plays across a group of sound names that share one limit. SoundCapper holds the fixed groups and
 * answers CanPlay, and callers must report every start and stop so the counts stay accurate.
 */
using System.Collections.Generic;

namespace LpClient.Audio
{
    public class SoundCap
    {
        private readonly int _cap;
        private readonly HashSet<SoundName> _cappingSounds;
        private int _currentTotal;

        public SoundCap(IEnumerable<SoundName> cappingSounds, int cap)
        {
            _cappingSounds = new HashSet<SoundName>(cappingSounds);
            _cap = cap;
        }

        public int CurrentTotal
        {
            get { return _currentTotal; }
        }

        public bool AtMaxCapped()
        {
            // Reaching the cap blocks further plays: with a cap of 3 and three registered plays,
            // this returns true until one of them is unregistered.
            return _currentTotal >= _cap;
        }

        public bool HasCap(SoundName soundType)
        {
            return _cappingSounds.Contains(soundType);
        }

        public void RegisterNewPlaying()
        {
            _currentTotal += 1;
        }

        public void UnregisterStopPlaying()
        {
            // The count is not clamped, so every call must match an earlier RegisterNewPlaying.
            _currentTotal -= 1;
        }
    }

    public class SoundCapper
    {
        List<SoundCap> soundCaps = new List<SoundCap>();

        public SoundCapper()
        {
            // All sounds in one group share a single counter, so one CannonShoot and two
            // TeslaShoot sounds playing together fill this cap of 3.
            soundCaps.Add(new SoundCap(new[] { SoundName.BlackholeShoot, SoundName.CannonShoot, SoundName.CorroderShoot, SoundName.FoamgunShoot, SoundName.MissleLauncherShoot, SoundName.TeslaShoot }, 3));
            soundCaps.Add(new SoundCap(new[] { SoundName.TurretShoot }, 3));
            soundCaps.Add(new SoundCap(new[] { SoundName.AntiShieldShoot, SoundName.SniperShoot, SoundName.HealerShoot, SoundName.TeslaBotShoot }, 3));
            soundCaps.Add(new SoundCap(new[] { SoundName.TankShoot }, 3));
            soundCaps.Add(new SoundCap(new[] { SoundName.FighterShoot }, 5));
        }

        public bool CanPlay(SoundName soundType)
        {
            foreach (var soundCap in soundCaps)
            {
                if (soundCap.HasCap(soundType))
                {
                    // Only the first group containing the sound decides. Sounds that belong to no
                    // group are always allowed.
                    return !soundCap.AtMaxCapped();
                }
            }
            return true;
        }

        public void RegisterNewPlaying(SoundName soundType)
        {
            foreach (var soundCap in soundCaps)
            {
                // Every group containing the sound is counted, not just the first.
                if (soundCap.HasCap(soundType))
                {
                    soundCap.RegisterNewPlaying();
                }
            }
        }

        public void UnregisterStopPlaying(SoundName soundType)
        {
            foreach (var soundCap in soundCaps)
            {
                if (soundCap.HasCap(soundType))
                {
                    soundCap.UnregisterStopPlaying();
                }
            }
        }
    }
}
