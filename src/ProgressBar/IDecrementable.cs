namespace ProgressBar
{
    // A bar whose value can be lowered by a step.
    public interface IDecrementable
    {
        void DecrementValue(float dec);
    }
}
