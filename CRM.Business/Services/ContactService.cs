namespace CRM.Business.Services
{
    public static class ContactService
    {
    }
}
