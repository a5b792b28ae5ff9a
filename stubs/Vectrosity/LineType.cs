// The stand-in for the outside line-drawing plug-in (Vectrosity): the kinds of line.
public enum LineType
{
    Continuous
}
