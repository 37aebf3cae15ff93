/*
 * Converts notification opt-in records from the core consumer API into the client's Notification
 * model, converts edited Notifications back into opt-in request parameters, and converts basic
 * modem info into DeviceInfo. Inbound, each channel's Allowed and Enabled flags are gathered into
 * a Configuration dictionary keyed by NotificationType. Outbound, the Enabled flags are read back
 * from that dictionary by key. All mappings go to Mapster's global settings through NewConfig, so
 * the config argument is not used.
 */
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using System.Collections.Generic;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles
{
    public class NotificationModelProfile : IRegister
    {
        public void Register(TypeAdapterConfig config)
        {
            // NotificationTypeId becomes Id, and the flat per-channel flags are grouped by
            // BuildConfig.
            TypeAdapterConfig<AllUserNotificationOptin, Notification>.NewConfig()
                .Map(dest => dest.CategoryId, src => src.CategoryId)
                .Map(dest => dest.Id, src => src.NotificationTypeId)
                .Map(dest => dest.Name, src => src.Name)
                .Map(dest => dest.DisplayName, src => src.DisplayName)
                .Map(dest => dest.Configuration, src => BuildConfig(src));

            // These records have no category of their own, so GetCategory supplies one fixed
            // CategoryId for every one of them. Their type id goes into the same Id field as
            // standard notifications use.
            TypeAdapterConfig<ODNotificationOptIn, Notification>.NewConfig()
                .Map(dest => dest.CategoryId, src => GetCategory())
                .Map(dest => dest.Id, src => src.ODNotificationTypeId)
                .Map(dest => dest.Name, src => src.Name)
                .Map(dest => dest.DisplayName, src => src.DisplayName)
                .Map(dest => dest.Configuration, src => BuildOdConfig(src));

            // Each Enabled value is looked up in Configuration by channel key. A Notification is
            // expected to hold Push, Email and SMS entries, as BuildConfig and BuildOdConfig
            // create. If a key were missing, a dictionary indexer would throw rather than yield
            // false.
            TypeAdapterConfig<Notification, UserNotificationOptInParameters>.NewConfig()
                .Map(dest => dest.NotificationTypeId, src => src.Id)
                .Map(dest => dest.PushEnabled, src => src.Configuration[NotificationType.Push].Enabled)
                .Map(dest => dest.EmailEnabled, src => src.Configuration[NotificationType.Email].Enabled)
                .Map(dest => dest.SMSEnabled, src => src.Configuration[NotificationType.SMS].Enabled)
                .Map(dest => dest.DeviceNotificationSupported, src => src.DeviceNotificationSupported);

            // Only the Push and Email flags are sent back for this type. The SMS entry is read by
            // neither mapping.
            TypeAdapterConfig<Notification, ODNotificationOptInParameters>.NewConfig()
                .Map(dest => dest.ODNotificationTypeId, src => src.Id)
                .Map(dest => dest.PushEnabled, src => src.Configuration[NotificationType.Push].Enabled)
                .Map(dest => dest.EmailEnabled, src => src.Configuration[NotificationType.Email].Enabled);

            // Renames the modem fields onto device fields: CameraId becomes Id, CameraName becomes
            // DeviceName, ModemType becomes DeviceType, and SN becomes SerialNumber.
            TypeAdapterConfig<BasicModemInfo, DeviceInfo>.NewConfig()
                .Map(dest => dest.Id, src => src.CameraId)
                .Map(dest => dest.DeviceName, src => src.CameraName)
                .Map(dest => dest.DeviceType, src => src.ModemType)
                .Map(dest => dest.MEID, src => src.Meid)
                .Map(dest => dest.ModemId, src => src.ModemId)
                .Map(dest => dest.SerialNumber, src => src.SN);
        }

        /// <summary>
        /// Builds three entries, one per channel, and stores the channel's own NotificationType in
        /// each entry's Type as well as in the key. The return type is object, which leaves Mapster
        /// to adapt it to the Configuration property's type.
        /// </summary>
        private object BuildOdConfig(ODNotificationOptIn src)
        {
            return new Dictionary<NotificationType, NotificationConfiguration>
            {
                [NotificationType.Push] = new NotificationConfiguration
                {
                    Allowed = src.PushAllowed,
                    Enabled = src.PushEnabled,
                    Type = NotificationType.Push
                },
                [NotificationType.Email] = new NotificationConfiguration
                {
                    Allowed = src.EmailAllowed,
                    Enabled = src.EmailEnabled,
                    Type = NotificationType.Email
                },
                [NotificationType.SMS] = new NotificationConfiguration
                {
                    Allowed = src.SMSAllowed,
                    Enabled = src.SMSEnabled,
                    Type = NotificationType.SMS
                },
            };
        }

        /// <summary>
        /// short.MaxValue widened to int, which is 32767.
        /// </summary>
        private int GetCategory()
        {
            return short.MaxValue;
        }

        /// <summary>
        /// Same shape as BuildOdConfig, but reads from AllUserNotificationOptin. Keeping the two in
        /// step keeps the outbound lookups for all three keys valid for both sources.
        /// </summary>
        private object BuildConfig(AllUserNotificationOptin src)
        {
            return new Dictionary<NotificationType, NotificationConfiguration>
            {
                [NotificationType.Push] = new NotificationConfiguration
                {
                    Allowed = src.PushAllowed,
                    Enabled = src.PushEnabled,
                    Type = NotificationType.Push
                },
                [NotificationType.Email] = new NotificationConfiguration
                {
                    Allowed = src.EmailAllowed,
                    Enabled = src.EmailEnabled,
                    Type = NotificationType.Email
                },
                [NotificationType.SMS] = new NotificationConfiguration
                {
                    Allowed = src.SMSAllowed,
                    Enabled = src.SMSEnabled,
                    Type = NotificationType.SMS
                },
            };
        }
    }
}
