/*
 * Enumerates three AllPlay build options: together, skip or individual.
 */
namespace AllPlay
{
    public enum AllPlayBuildOption
    {
        Together,
        Skip,
        Individual
    }
}
