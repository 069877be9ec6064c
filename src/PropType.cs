    /// <summary>
    /// Four prop kinds numbered from 1, so no member has the value zero.
    /// </summary>
    public enum PropType
    {
       Magnet=1,
       Shield,
       DoubleDamage,
       Regeneration
    }
