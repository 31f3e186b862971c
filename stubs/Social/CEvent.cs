// Stand-in for the social plug-in's event object: a named event carrying one piece of data.
public class CEvent {

	public string name;
	public object data;

	public CEvent (string name, object data) {
		this.name = name;
		this.data = data;
	}
}
