namespace bradeto.app.chem.editor.PropertiesInternal
{
}
