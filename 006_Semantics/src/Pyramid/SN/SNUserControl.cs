namespace Pyramid.SN
{
    /// <summary>
    /// The network view under the name the pattern window gives it: SNVisualControl draws the
    /// network that ShowSemanticNetwork gives it.
    /// </summary>
    public class SNUserControl : SNVisualControl
    {
    }
}
