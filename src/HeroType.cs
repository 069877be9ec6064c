    /// <summary>
    /// Values run from 0 in declared order, so reordering renumbers every hero.
    /// </summary>
    public enum HeroType
    {
        Princess,//小公主
        Warrior,//战士
        Arch,//弓箭手
        Mage,//法师
        Priest, //牧师
    }
