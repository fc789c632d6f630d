/*
 * Pairs a bot object type with the display name shown for it.
 */
using System;
using Common.Enum;

namespace Common.Localization {
    public class BotsLocalizationData {

        public BotsObjectType Type { get; set; }
        public string Name { get; set; }
    }
}
