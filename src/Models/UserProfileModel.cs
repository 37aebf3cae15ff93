/*
 * Profile form model whose attributes drive validation: required fields, phone numbers of exactly
 * ten digits, an email pattern, a postal code checked with the Country property's name, and a
 * confirmation email checked against Email. Empty() gives a blank instance to start a form.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using System.ComponentModel.DataAnnotations;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class UserProfileModel
    {
        [Required(ErrorMessage = "Required")]
        public required string FirstName { get; set; }

        [Required(ErrorMessage = "Required")]
        public required string LastName { get; set; }

        [Required(ErrorMessage = "Required")]
        public required string Address1 { get; set; }
        public string Address2 { get; set; } = string.Empty;

        [Required(ErrorMessage = "Required")]
        public required string City { get; set; }

        [Required(ErrorMessage = "Required")]
        public required string Country { get; set; }

        [Required(ErrorMessage = "Required")]
        public required string State { get; set; }

        /// <summary>
        /// The postal code attribute is given the Country property name, so its check looks at that
        /// field as well.
        /// </summary>
        [Required(ErrorMessage = "Required")]
        [ZipCodeValidation("Country")]
        public string PostalCode { get; set; }

        [Required(ErrorMessage = "Required")]
        [LocalizedRegularExpression("^[0-9]*$", "OnlyDigitsError")]
        [LocalizedStringLength(10, 10, "StringLengthError", false)]
        public required string PrimaryPhone { get; set; }

        /// <summary>
        /// Unlike PrimaryPhone, this field has no Required attribute, and the pattern accepts an
        /// empty string because * matches zero digits.
        /// </summary>
        [LocalizedRegularExpression("^[0-9]*$", "OnlyDigitsError")]
        [LocalizedStringLength(10, 10, "StringLengthError", true)]
        public required string SecondaryPhone { get; set; }

        [Required(ErrorMessage = "Required")]
        [LocalizedRegularExpression("^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\\.[a-zA-Z]{2,}$", "InvalidEmailError")]
        public required string Email { get; set; }

        [Required(ErrorMessage = "Required")]
        [EmailConfirmationValidation(nameof(Email), "^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\\.[a-zA-Z]{2,}$", "EmailNotMatchedError", "InvalidEmailError")]
        public required string ConfirmEmail { get; set; }

        /// <summary>
        /// Sets every string to empty. This meets the required members, but the Required attributes
        /// still fail until the user fills the fields in.
        /// </summary>
        public static UserProfileModel Empty() { return new UserProfileModel() { FirstName = string.Empty, LastName = string.Empty, Address1 = string.Empty, Address2 = string.Empty, City = string.Empty, Country = string.Empty, State = string.Empty, PostalCode = string.Empty, PrimaryPhone = string.Empty, SecondaryPhone = string.Empty, Email = string.Empty, ConfirmEmail = string.Empty }; }
    }
}
