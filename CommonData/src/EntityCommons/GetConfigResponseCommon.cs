/*
 * Config reply holding two URL strings, one for configuration and one for localization, plus a
 * one-byte language code.
 */
using System;
using CommonData.EntityCommons;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    public class GetConfigResponseCommon
    {
        [ProtoMember(1)]
        public String ConfigUrl { get; set; }

        [ProtoMember(2)]
        public String LocalizationUrl { get; set; }

        [ProtoMember(3)]
        public byte Language { get; set; }
    }
}
