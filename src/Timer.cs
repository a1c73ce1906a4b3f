/// <summary>
/// Counts down from the given seconds; each Click decrements and passes the new count to onClick,
/// finishing at zero or below.
/// </summary>
public class Timer {
    private Sender<int> onClick;

	public Timer(Sender<int> onClick, int seconds) { 
        this.onClick = onClick;
        this.current = seconds;
	}

    private int current;

    public bool isFinished { get {
        return current <= 0;
    } }

    public void Click() {
        current--;
        onClick.Invoke(current);
    }
}
