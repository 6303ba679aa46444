/// <summary>
/// Plain class holding an int id and a name; it is not a Unity component.
/// </summary>
public class mylevelitem
{
    public int id;
    public string name;
}
