// Stand-in for the mobile plug-in's event object and listener type (CEvent, DataEventHandlerFunction).
public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent
{
	public string name;

	public CEvent(string name) { this.name = name; }
}
