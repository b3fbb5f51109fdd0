namespace VisVMO
{
}
