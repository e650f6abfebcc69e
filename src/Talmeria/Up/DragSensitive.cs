namespace Talmeria.Up {
    /// <summary>
    /// The drag sensitivity that Touch copies into each state.
    /// </summary>
    public class DragSensitive {
        public float weight = 1.0f;

        public float GetDragWeight() {
            return weight;
        }
    }
}           // end of namespace
