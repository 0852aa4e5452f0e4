/*
 * Button binding built by BindingAction. Execute ignores the command text and writes the stored
 * state (0 for Down, 1 for Up) into the shared button property.
 */
using UniRx;

public class PeripheralButtonTarget : IPeripheralTarget
{
    public IntReactiveProperty button { get; private set; }
    public int state { get; private set; }
    public PeripheralButtonTarget(IntReactiveProperty button, int state)
    {
        this.button = button;
        this.state = state;
    }
    private string m_handle;
    public string handle { get => m_handle; set => m_handle = value; }

    public void Execute(string command = "")
    {
        button.Value = state;
    }
}
