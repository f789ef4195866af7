/*
 * Plain data holders: an AllowanceGroup carries an id, a label and three AllowanceDimension values
 * for edge, surface and board.
 */
namespace Ralvolio.Client {
    /// <summary>
    /// Administration class for KNOW server allowance group settings.
    /// </summary>
    public struct AllowanceGroup {

        public int Id { get; set; }
        public string Label { get; set; }
        public AllowanceDimension Edge { get; set; }
        public AllowanceDimension Surface { get; set; }
        public AllowanceDimension Board { get; set; }
    }
    public struct AllowanceDimension {
        /// <summary>
        /// Each dimension value is nullable, so a value that was never given can be told apart from
        /// zero.
        /// </summary>
        public float? Length { get; set; }
        public float? Width { get; set; }
        public float? Thickness { get; set; }
    }
}
