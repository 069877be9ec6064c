    /// <summary>
    /// Grades from D at 0 to S at 4, laid out like EquipmentGrade.
    /// </summary>
    public enum Grade
    {
        D,
        C,
        B,
        A,
        S
    }
