using System.ComponentModel;

namespace DravoRa
{
    /// <summary>Utility methods for validating control property inputs</summary>
    public class Utils
    {
        /// <summary>
        /// The private constructor keeps this a static-only helper that cannot be instantiated from
        /// outside.
        /// </summary>
        private Utils() {}

        /// <summary>
        /// Checks to see if a given enum value is valid
        /// </summary>
        /// <param name="argumentName">
        /// The argument name or description.
        /// </param>
        /// <param name="enumValue">
        /// The enum value
        /// </param>
        /// <param name="enumClass">
        /// The enum class.
        /// </param>
        /// <exception cref="InvalidEnumArgumentException">Thrown when an invalid enum value is used</exception>
        public static void CheckValidEnumValue(string argumentName, object enumValue, System.Type enumClass)
        {
            // Enum.IsDefined accepts only declared members, so a combination of flags that is not
            // itself declared also ends up in the throw branch.
            if (!System.Enum.IsDefined(enumClass, enumValue))
            {
                throw new InvalidEnumArgumentException(argumentName,
                    (int)enumValue,
                    enumClass);
            }
        }
    }
}
