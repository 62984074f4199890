namespace ProjCp2112Form
{
}
