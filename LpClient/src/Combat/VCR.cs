/*
 * Records and replays a combat's player input as a byte stream of entries keyed by a fixed-point
 * timestamp. In video debug mode it also keeps per-frame object state, so a replay can be checked
 * against the recording. Recording appends entries through RecordAction, and StopRecording closes
 * with a bare entry. Playback gets its streams from InitializeReplay or the debug files,
 * deserializes the setup in StartLoading and pops entries whose timestamps match. PreUpdate must
 * run each frame first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Common.MathUtils.FixedPointMath;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace Combat
{
    public class VCR
    {
        /// <summary>
        /// Each event starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action OnReplayDone = delegate { };
        public event Action<PlayerAttackStartCommon> OnAttackStartLoaded = a => { };
        public event Action<AiAttackStartCommon> OnAiAttackStartLoaded = a => { };
        public event Action<AllianceAttackStartCommon> OnAllianceAttackStartLoaded = a => { };
        public event Action<EventAttackStartCommon> OnEventAttackStartLoaded = a => { };
        /// <summary>
        /// Gates object state recording and asserting, recorder registration, initial state capture
        /// and debug file saving. It must be set before adding recorders, because AddStateRecorder
        /// ignores them otherwise.
        /// </summary>
        public bool IsVideoDebug = false;

        private VCRMode _mode;
        private const string InputFileName = "input.bytes";
        private const string InitialStateFileName = "initialState.bytes";
        private const string ObjectStateFileName = "objectState.bytes";
        private const string LoadInputFileName = "input";
        private const string LoadInitialStateFileName = "initialState";
        private const string LoadObjectStateFileName = "objectState";
        /// <summary>
        /// Every recorder reads or writes the single shared object state stream in list order, so
        /// the list must be built in the same order for recording and playback.
        /// </summary>
        private readonly List<IStateRecorder> _stateRecorders = new List<IStateRecorder>();
        private readonly MemoryStream _objectStateStream = new MemoryStream();
        private MemoryStream _initialStateStream = new MemoryStream();
        private MemoryStream _inputStream = new MemoryStream();
        /// <summary>
        /// Sum of all deltas passed to PreUpdate. Its raw value keys every input entry, so playback
        /// must feed identical deltas to find its entries.
        /// </summary>
        public FInt TimeStamp;
        private readonly IResourceLoader _resourceLoader;
        /// <summary>
        /// Set by RecordAction and cleared by PreUpdate. GetRangeFromReplayStream uses it to add an
        /// entry when the frame had none.
        /// </summary>
        private bool _hasRecordedOnThisFrame;

        public VCR(IResourceLoader resourceLoader)
        {
            _resourceLoader = resourceLoader;
        }

        public void InitializeReplayDebug()
        {
            _mode = VCRMode.InputPlayback;
            LoadReplayFile(_inputStream, LoadInputFileName);
            LoadReplayFile(_initialStateStream, LoadInitialStateFileName);
            LoadReplayFile(_objectStateStream, LoadObjectStateFileName);
        }

        /// <summary>
        /// Writes at the stream's current position and then rewinds to the start, so later reads
        /// begin at the first loaded byte.
        /// </summary>
        private void LoadReplayFile(MemoryStream stream, string fileName)
        {
            var bytes = _resourceLoader.Load(fileName);
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0;
        }

        /// <summary>
        /// Wraps the given arrays in new streams positioned at zero, ready for StartLoading and
        /// PopAction.
        /// </summary>
        public void InitializeReplay(byte[] initialState, byte[] inputs)
        {
            _mode = VCRMode.InputPlayback;
            _initialStateStream = new MemoryStream(initialState);
            _inputStream = new MemoryStream(inputs);
        }


        public void StartRecording()
        {
            _mode = VCRMode.Recording;
        }

        /// <summary>
        /// The setup is captured only when recording with video debug on. Otherwise the initial
        /// state stream keeps its previous contents.
        /// </summary>
        public void AfterLoad(AttackStartCommon attackStart)
        {
            if (_mode == VCRMode.Recording && IsVideoDebug)
            {
                RecordInitialState(attackStart);
            }
        }

        private void RecordInitialState(AttackStartCommon attackStart)
        {
            var bytes = SerializationMethods.Serialize(attackStart);
            _initialStateStream = new MemoryStream(bytes);
        }

        public void Play()
        {
        }

        /// <summary>
        /// Null entries in the list are skipped. Each recorder appends after the previous one's
        /// data.
        /// </summary>
        public void Record()
        {
            foreach (var stateRecorder in _stateRecorders)
            {
                if (stateRecorder != null)
                {
                    stateRecorder.RecordState(_objectStateStream);
                }
            }
        }

        /// <summary>
        /// Reads back in the same order Record wrote, so each recorder must consume exactly what it
        /// wrote.
        /// </summary>
        public void AssertState()
        {
            foreach (var stateRecorder in _stateRecorders)
            {
                if (stateRecorder != null)
                {
                    stateRecorder.AssertState(_objectStateStream);
                }
            }
        }

        public void AddStateRecorder(IStateRecorder stateRecorder)
        {
            if (IsVideoDebug)
            {
                _stateRecorders.Add(stateRecorder);
            }
        }

        /// <summary>
        /// Like adding, removal only happens in video debug mode.
        /// </summary>
        public void RemoveStateRecorder(IStateRecorder stateRecorder)
        {
            if (IsVideoDebug && _stateRecorders.Contains(stateRecorder))
            {
                _stateRecorders.Remove(stateRecorder);
            }
        }

        /// <summary>
        /// Must run once per frame before UpdateAt, RecordAction or PopAction so they use this
        /// frame's timestamp.
        /// </summary>
        public void PreUpdate(FInt deltaTime)
        {
            _hasRecordedOnThisFrame = false;
            TimeStamp += deltaTime;
        }

        public void UpdateAt()
        {
            if (!IsVideoDebug)
            {
                return;
            }

            switch (_mode)
            {
                case VCRMode.InputPlayback:
                    AssertState();
                    break;
                case VCRMode.Recording:
                    Record();
                    break;
            }
        }

        /// <summary>
        /// Entry layout: the 8-byte raw timestamp; a tap flag with two 8-byte raw coordinates; a
        /// squad flag with an int32 count and, per item, 16 Guid bytes and a bool; the retreat
        /// bool; a modifier flag with an int32 count and int32 values; and for health and damage
        /// states a flag with an int32 length and the serialized bytes. PopAction reads this exact
        /// order, so both must change together. Actions without HasAction leave no entry and come
        /// back unchanged.
        /// </summary>
        public CombatAction RecordAction(CombatAction action)
        {
            if (action.HasAction)
            {
                // The writer is left undisposed so the underlying stream stays open for later
                // entries.
                var writer = new BinaryWriter(_inputStream);

                writer.Write(TimeStamp.RawValue);
                writer.Write(action.TapLocation.HasValue);
                if (action.TapLocation.HasValue)
                {
                    writer.Write(action.TapLocation.Value.x.RawValue);
                    writer.Write(action.TapLocation.Value.y.RawValue);
                    // Rebuilds the tap location from the same raw values just written, so the live
                    // action carries exactly what playback will read back.
                    var x = FInt.Create(action.TapLocation.Value.x.RawValue);
                    var y = FInt.Create(action.TapLocation.Value.y.RawValue);
                    action.TapLocation = new FVector(x, y);
                }


                // An empty dictionary is written as absent, so playback leaves the squad buttons
                // unset rather than empty.
                var hasSquadButtons = action.PressedSquadButtons != null && action.PressedSquadButtons.Count > 0;
                writer.Write(hasSquadButtons);
                if (hasSquadButtons)
                {
                    var recordCount = action.PressedSquadButtons.Count;
                    writer.Write(recordCount);

                    foreach (var keyValuePair in action.PressedSquadButtons)
                    {
                        writer.Write(keyValuePair.Key.ToByteArray());
                        writer.Write(keyValuePair.Value);
                    }
                }

                writer.Write(action.IsRetreatPressed);


                var hasModifierButtons = action.ModifierButtons != null && action.ModifierButtons.Count > 0;
                writer.Write(hasModifierButtons);
                if (hasModifierButtons)
                {
                    var recordCount = action.ModifierButtons.Count;
                    writer.Write(recordCount);

                    foreach (var modifierButton in action.ModifierButtons)
                    {
                        writer.Write((int) modifierButton);
                    }
                }

                // Unlike the button collections, an empty array still counts as present. Only null
                // is written as absent.
                var hasHealthState = action.HealthStates != null;
                writer.Write(hasHealthState);

                if (hasHealthState)
                {
                    var bytes = SerializationMethods.Serialize(action.HealthStates);

                    // The byte count is written before the bytes so the reader knows how many to
                    // take.
                    var pos = bytes.Length;

                    writer.Write(pos);
                    writer.Write(bytes);
                }

                var hasDamageStates = action.DamageStates != null;
                writer.Write(hasDamageStates);

                if (hasDamageStates)
                {
                    var bytes = SerializationMethods.Serialize(action.DamageStates);

                    var pos = bytes.Length;

                    writer.Write(pos);
                    writer.Write(bytes);
                }
                _hasRecordedOnThisFrame = true;
            }

            return action;
        }

        /// <summary>
        /// Returns at most one entry per call. At the end of the stream it returns an action
        /// without HasAction and raises OnReplayDone, and it does so on every call made after the
        /// end.
        /// </summary>
        public CombatAction PopAction()
        {
            var reader = new BinaryReader(_inputStream);

            var action = new CombatAction();
            if (_inputStream.Position >= _inputStream.Length)
            {
                action.HasAction = false;
                OnReplayDone();
            }

            else
            {
                var timestamp = reader.ReadInt64();
                // An entry for another frame is not consumed: the 8 timestamp bytes are rewound so
                // the entry is checked again next call. For example, an entry at raw 3000 read at
                // raw 2500 yields no action. Matching is exact, so the accumulated deltas must
                // agree bit for bit.
                if (timestamp != TimeStamp.RawValue)
                {
                    _inputStream.Position -= 8;
                    action.HasAction = false;
                    return action;
                }

                action.HasAction = true;
                

                var hasReadActionValue = reader.ReadBoolean();
                if (hasReadActionValue)
                {
                    var posXRead = reader.ReadInt64();
                    var posYRead = reader.ReadInt64();
                    var posX = FInt.Create(posXRead);
                    var posY = FInt.Create(posYRead);
                    action.TapLocation = new FVector(posX, posY);

                }


                var hasSquadButtons = reader.ReadBoolean();
                if (hasSquadButtons)
                {
                    var recordCount = reader.ReadInt32();
                    var squadButtons = new Dictionary<Guid, bool>();
                    for (var recordIndex = 0; recordIndex < recordCount; recordIndex++)
                    {
                        // The writer wrote Guid.ToByteArray, which is always 16 bytes with no
                        // length prefix.
                        var pressedEntityId = new Guid(reader.ReadBytes(16));
                        var isPressed = reader.ReadBoolean();
                        squadButtons.Add(pressedEntityId, isPressed);
                    }

                    action.PressedSquadButtons = squadButtons;
                }

                action.IsRetreatPressed = reader.ReadBoolean();
                
                var hasModifierButtons = reader.ReadBoolean();
                if (hasModifierButtons)
                {
                    var recordCount = reader.ReadInt32();
                    var modifierButtons = new List<CombatModifierType>();
                    for (var recordIndex = 0; recordIndex < recordCount; recordIndex++)
                    {
                        modifierButtons.Add((CombatModifierType) reader.ReadInt32());
                    }

                    action.ModifierButtons = modifierButtons;
                }

                var hasHealthState = reader.ReadBoolean();

                if (hasHealthState)
                {
                    var length = reader.ReadInt32();
                    var bytes = reader.ReadBytes(length);

                    action.HealthStates = SerializationMethods.Deserialize<BuildingHealthStateCommon[]>(bytes);
                }

                var hasDamageState = reader.ReadBoolean();

                if (hasDamageState)
                {
                    var length = reader.ReadInt32();
                    var bytes = reader.ReadBytes(length);

                    action.DamageStates = SerializationMethods.Deserialize<EventBuildingDamageStateCommon[]>(bytes);
                }
            }

            return action;
        }

        /// <summary>
        /// Assumes the last entry is a bare end marker: timestamp plus six false flags, 14 bytes
        /// from the end.
        /// </summary>
        public float ReadLastTimeStamp()
        {
            //The replay action file need to have the last action with full view of battle
            var position = _inputStream.Position;
            // For example, a 200-byte stream puts the reader at 186, the start of the final
            // timestamp.
            _inputStream.Position = _inputStream.Length - 6 - 8;
            var reader = new BinaryReader(_inputStream);

            var timestamp = reader.ReadInt64();
            CombatLog.Debug("Last timestamp: " + timestamp);
            // Restores the previous position so a playback already in progress keeps its place.
            _inputStream.Position = position;

            var fTimestamp = FInt.Create(timestamp);
            return fTimestamp.ToFloat();
        }

        /// <summary>
        /// Deserializes the whole initial state buffer, whatever its position, as the type for the
        /// attack type, and raises the matching event. Any other attack type throws.
        /// </summary>
        public void StartLoading(AttackType attackType)
        {
            switch (attackType)
            {
                case AttackType.Player:
                    var playerAttackStart =
                        (PlayerAttackStartCommon) SerializationMethods.Deserialize(_initialStateStream.ToArray(),
                            typeof(PlayerAttackStartCommon));
                    OnAttackStartLoaded(playerAttackStart);
                    break;
                case AttackType.Ai:
                    var aiAttackStart =
                        (AiAttackStartCommon) SerializationMethods.Deserialize(_initialStateStream.ToArray(),
                            typeof(AiAttackStartCommon));
                    OnAiAttackStartLoaded(aiAttackStart);
                    break;
                case AttackType.Alliance:
                    var allianceAttackStart =
                        (AllianceAttackStartCommon) SerializationMethods.Deserialize(_initialStateStream.ToArray(),
                            typeof(AllianceAttackStartCommon));
                    OnAllianceAttackStartLoaded(allianceAttackStart);
                    break;
                case AttackType.Event:
                    var eventAttackStart =
                        (EventAttackStartCommon) SerializationMethods.Deserialize(_initialStateStream.ToArray(),
                            typeof(EventAttackStartCommon));
                    OnEventAttackStartLoaded(eventAttackStart);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("attackType", attackType, null);
            }
        }

        /// <summary>
        /// Copies the input stream from startIndex to its end, so a 100-byte stream with start 40
        /// gives 60 bytes. startIndex must lie between zero and the stream length.
        /// </summary>
        public byte[] GetRangeFromReplayStream(int startIndex)
        {
            // Adds a bare entry when nothing was recorded this frame, so the returned bytes always
            // end with an entry for the current timestamp.
            if (!_hasRecordedOnThisFrame)
            {
                RecordAction(new CombatAction{HasAction = true});
            }

            var bytes = new byte[_inputStream.Length - startIndex];
            Buffer.BlockCopy(_inputStream.ToArray(), startIndex, bytes ,0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// In recording mode it always appends a bare final entry at the current timestamp, which
        /// is what ReadLastTimeStamp depends on. The bytes are copied before any debug files are
        /// saved. In any other mode it writes nothing and returns an empty array.
        /// </summary>
        public byte[] StopRecording()
        {
            CombatLog.Debug("VCR is stopping with mode: " + _mode);
            if (_mode == VCRMode.Recording)
            {
                
                CombatLog.Debug("Recording last action");
                RecordAction(new CombatAction{HasAction = true});
                var bytes = _inputStream.ToArray();

                if (IsVideoDebug)
                {
                    SaveReplayFile(_inputStream, InputFileName);
                    SaveReplayFile(_initialStateStream, InitialStateFileName);
                    SaveReplayFile(_objectStateStream, ObjectStateFileName);

                        
                }
                
                return bytes;
            }

            return new byte[0];
        }

        private void SaveReplayFile(MemoryStream stream, string fileName)
        {
            _resourceLoader.Save(fileName, stream.ToArray());
        }
    }
}
