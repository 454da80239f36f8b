namespace BridaLix
{
    /// <summary>
    /// Roles as stored in LoginUserStatus.UserType, the numbers ObtainUserType.ObtainRole gives.
    /// </summary>
    public enum ObtenerRol
    {
        Supervisor = 2,
        Operador = 3,
        AdministradorInvitado = 4,
        Guardia = 5,
        InspectorCampo = 6
    }
}
