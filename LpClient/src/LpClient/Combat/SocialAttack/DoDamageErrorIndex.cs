namespace LpClient.Combat.SocialAttack
{
    /// <summary>
    /// Sub error codes that the damage senders hand to the error callback themselves, for replies
    /// the request does not treat as an error.
    /// </summary>
    public enum DoDamageErrorIndex : byte
    {
        /// <summary>
        /// The server already had this damage report: the attack is treated as tampered with.
        /// </summary>
        AnticheatError = 1
    }
}
