/*
 * Global news item. It holds a post time with a flag, PostTimeEnabled, stored beside it; a title,
 * message and image URL; one element described by a TransmissionElementType plus a content string;
 * and a button label. Each value sits under its own fixed protobuf tag from 1 to 8.
 */
using System;
using CommonData.TypeEnums;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class GlobalNewsItemCommon
    {
        [ProtoMember(1)]
        public DateTime PostTime { get; set; }

        [ProtoMember(2)]
        public string Title { get; set; }

        [ProtoMember(3)]
        public string Message { get; set; }

        [ProtoMember(4)]
        public string ImgUrl { get; set; }

        [ProtoMember(5)]
        public TransmissionElementType ElementOneType { get; set; }

        [ProtoMember(6)]
        public string ElementOneContent { get; set; }
        
        [ProtoMember(7)]
        public bool PostTimeEnabled { get; set; }
        
        [ProtoMember(8)]
        public string ButtonText { get; set; }

    }
}
