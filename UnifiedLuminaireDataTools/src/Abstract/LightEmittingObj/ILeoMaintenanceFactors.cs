namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj
{
    using Common;

    /// <summary>
    /// Stores maximum lumen factor for lamps and the maximum PSD (Pollution Scaling Damage) values derived from CIE 097:2005.
    /// </summary>
    public interface ILeoMaintenanceFactors : IItem
    {
        /// <summary>
        /// Gets or sets the cumulative scheme interval values of the lamp maintenance factor. Tag MKF.
        /// </summary>
        /// <value>
        /// The intervals.
        /// </value>
        double[] Intervals { get; set; }

        /// <summary>
        /// Gets or sets the cumulative factors for a very clean environment. Tag SKF.
        /// </summary>
        /// <value>
        /// The very clean factors.
        /// </value>
        double[] VeryCleanFactors { get; set; }

        /// <summary>
        /// Gets or sets the cumulative factors for a clean environment. Tag SKF.
        /// </summary>
        /// <value>
        /// The clean factors.
        /// </value>
        double[] CleanFactors { get; set; }

        /// <summary>
        /// Gets or sets the cumulative factors for a normal environment. Tag SKF.
        /// </summary>
        /// <value>
        /// The normal factors.
        /// </value>
        double[] NormalFactors { get; set; }

        /// <summary>
        /// Gets or sets the cumulative factors for a dirty environment. Tag SKF.
        /// </summary>
        /// <value>
        /// The dirty factors.
        /// </value>
        double[] DirtyFactors { get; set; }

        /// <summary>
        /// Check if intervals value increases continuous.
        /// </summary>
        /// <returns><b>true</b> if Intervals values are valid, <b>false</b> otherwise.</returns>
        bool IsIntervalsValid();

        /// <summary>
        /// Check if factors value decreases continuous and if the last value is equal or greater one-tenth an given environmental condition.
        /// </summary>
        /// <param name="condition">The given environmental condition.</param>
        /// <returns><b>true</b> MaintenanceFactors are valid, <b>false</b> otherwise.</returns>
        bool IsFactoryValid(EnvironmentConditions condition);
    }
}
