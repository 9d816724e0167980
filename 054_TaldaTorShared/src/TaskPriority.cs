namespace FTM.Import
{
  /// <summary>
  /// Task Priority
  /// </summary>
  public enum TaskPriority
  {
    /// <summary>
    /// High is 0, Medium 1 and Low 2, so an ascending numeric sort puts High first.
    /// </summary>
    High,
    Medium,
    Low
  }
}
