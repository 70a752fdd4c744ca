namespace Intel.Widi.MediaShare.Client.Model
{
    /// <summary>
    /// The position the user moved the slider to, as a 0..100 percentage.
    /// </summary>
    public class UpdateSliderMessage
    {
        public UpdateSliderMessage(double newValue)
        {
            NewValue = newValue;
        }

        public double NewValue { get; private set; }
    }
}
