namespace ActionCenter
{
  /// <summary>
  /// How the user chose to activate. Online comes first, as on the options page: a new Activation
  /// holds it, so Next with no option ticked goes to online activation.
  /// </summary>
  public enum ActivationOption
  {
    Online,
    Manual
  }
}
