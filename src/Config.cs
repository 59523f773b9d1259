/*
 * Holds the settings parsed from the remote settings file: the main page name, and the type flag
 * that lets the loading bar finish fast.
 */

public class Config
{
    public string main;
    public bool type;
}
