#pragma warning disable 1591
namespace ELLEDEX.Blazor.Consumer.Site.Client.Components
{
    #line hidden
    using System;
    using System.Linq;
    using Microsoft.AspNetCore.Components;
    using ELLEDEX.Blazor.Consumer.Site.Client.Models;
#nullable restore
using CountryModel = ELLEDEX.Blazor.Consumer.Site.Client.Models.CountryModel;

#line default
#line hidden
#nullable disable
    public partial class AddressProfileCard<TItem> : global::Microsoft.AspNetCore.Components.ComponentBase
        where TItem : IUserAddress
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "container p-0 m-0 mx-auto");
            __builder.AddAttribute(2, "b-34pqi5rdc1");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "row justify-content-center");
            __builder.AddAttribute(5, "b-34pqi5rdc1");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "col-md-6 p-0 m-0");
            __builder.AddAttribute(8, "b-34pqi5rdc1");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "card w-100");
            __builder.AddAttribute(11, "style", "width: 18rem;");
            __builder.AddAttribute(12, "b-34pqi5rdc1");
            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "card-body p-0 mt-2 mx-3");
            __builder.AddAttribute(15, "b-34pqi5rdc1");
            __builder.OpenElement(16, "div");
            __builder.AddAttribute(17, "class", "row");
            __builder.AddAttribute(18, "b-34pqi5rdc1");
            __builder.OpenElement(19, "div");
            __builder.AddAttribute(20, "class", "col-12");
            __builder.AddAttribute(21, "b-34pqi5rdc1");
            __builder.OpenElement(22, "div");
            __builder.AddAttribute(23, "class", "form-check mb-3 mt-2 p-0");
            __builder.AddAttribute(24, "b-34pqi5rdc1");
            __builder.OpenElement(25, "input");
            __builder.AddAttribute(26, "class", "form-check-input");
            __builder.AddAttribute(27, "type", "checkbox");
            __builder.AddAttribute(28, "checked", 
#nullable restore
                                                            IsChecked

#line default
#line hidden
#nullable disable
            );
            __builder.AddAttribute(29, "id", "addressCheckDefault");
            __builder.AddAttribute(30, "style", "display:none;");
            __builder.AddAttribute(31, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, 
#nullable restore
                                                                                                                                                                   CheckBoxChanged

#line default
#line hidden
#nullable disable
            ));
            __builder.AddAttribute(32, "b-34pqi5rdc1");
            __builder.CloseElement();
            __builder.AddMarkupContent(33, "\r\n                                ");
            __builder.OpenElement(34, "label");
            __builder.AddAttribute(35, "class", "form-check-label checkbox-label d-flex align-items-center");
            __builder.AddAttribute(36, "for", "addressCheckDefault");
            __builder.AddAttribute(37, "style", "text-align:left;");
            __builder.AddAttribute(38, "b-34pqi5rdc1");
            __builder.OpenElement(39, "i");
            __builder.AddAttribute(40, "class", "material-icons checkbox me-3");
            __builder.AddAttribute(41, "style", 
#nullable restore
                                                                         IsChecked ? "display:none;" : ""

#line default
#line hidden
#nullable disable
            );
            __builder.AddAttribute(42, "b-34pqi5rdc1");
            __builder.AddContent(43, "check_box_outline_blank");
            __builder.CloseElement();
            __builder.AddMarkupContent(44, "\r\n                                    ");
            __builder.OpenElement(45, "i");
            __builder.AddAttribute(46, "class", "material-icons checkbox me-3");
            __builder.AddAttribute(47, "style", 
#nullable restore
                                                              IsChecked ? "color:var(--pri-30)" : "display:none;"

#line default
#line hidden
#nullable disable
            );
            __builder.AddAttribute(48, "b-34pqi5rdc1");
            __builder.AddContent(49, "check_box");
            __builder.CloseElement();
            __builder.AddMarkupContent(50, "\r\n                                    Use Address on Profile\r\n                                ");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(51, "\r\n                        ");
            __builder.OpenElement(52, "div");
            __builder.AddAttribute(53, "class", "col-12");
            __builder.AddAttribute(54, "b-34pqi5rdc1");
            __builder.OpenElement(55, "div");
            __builder.AddAttribute(56, "class", "form-floating mb-3");
            __builder.AddAttribute(57, "b-34pqi5rdc1");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputText>(58);
            __builder.AddComponentParameter(59, "class", "form-control");
            __builder.AddComponentParameter(60, "id", "floatingInputAddress1");
            __builder.AddComponentParameter(61, "placeholder", "");
            __builder.AddComponentParameter(62, "disabled", 
#nullable restore
                                             IsChecked

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(63, "Value", 
#nullable restore
          Item.Address1

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(64, "ValueChanged", (global::Microsoft.AspNetCore.Components.EventCallback<string>)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.Address1 = __value, Item.Address1)));
            __builder.AddComponentParameter(65, "ValueExpression", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)(() => Item.Address1));
            __builder.CloseComponent();
            __builder.AddMarkupContent(66, "\r\n                                ");
            __builder.AddMarkupContent(67, "<label for=\"floatingInputAddress1\" b-34pqi5rdc1>Address1</label>\r\n                                ");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.ValidationMessage<string>>(68);
            __builder.AddComponentParameter(69, "class", "validation-message position-absolute translate-middle-y mt-2");
            __builder.AddComponentParameter(70, "For", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)( 
#nullable restore
                                                                                                              () => Item.Address1

#line default
#line hidden
#nullable disable
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(71, "\r\n                        ");
            __builder.OpenElement(72, "div");
            __builder.AddAttribute(73, "class", "col-12");
            __builder.AddAttribute(74, "b-34pqi5rdc1");
            __builder.OpenElement(75, "div");
            __builder.AddAttribute(76, "class", "form-floating mb-3");
            __builder.AddAttribute(77, "b-34pqi5rdc1");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputText>(78);
            __builder.AddComponentParameter(79, "class", "form-control");
            __builder.AddComponentParameter(80, "id", "floatingInputAddress2");
            __builder.AddComponentParameter(81, "placeholder", "");
            __builder.AddComponentParameter(82, "disabled", 
#nullable restore
                                             IsChecked

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(83, "Value", 
#nullable restore
          Item.Address2

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(84, "ValueChanged", (global::Microsoft.AspNetCore.Components.EventCallback<string>)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.Address2 = __value, Item.Address2)));
            __builder.AddComponentParameter(85, "ValueExpression", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)(() => Item.Address2));
            __builder.CloseComponent();
            __builder.AddMarkupContent(86, "\r\n                                ");
            __builder.AddMarkupContent(87, "<label for=\"floatingInputAddress2\" b-34pqi5rdc1>Address2</label>\r\n                                ");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.ValidationMessage<string>>(88);
            __builder.AddComponentParameter(89, "class", "validation-message position-absolute translate-middle-y mt-2");
            __builder.AddComponentParameter(90, "For", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)( 
#nullable restore
                                                                                                              () => Item.Address2

#line default
#line hidden
#nullable disable
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(91, "\r\n                        ");
            __builder.OpenElement(92, "div");
            __builder.AddAttribute(93, "class", "col-12");
            __builder.AddAttribute(94, "b-34pqi5rdc1");
            __builder.OpenElement(95, "div");
            __builder.AddAttribute(96, "class", "form-floating mb-3");
            __builder.AddAttribute(97, "b-34pqi5rdc1");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputText>(98);
            __builder.AddComponentParameter(99, "class", "form-control");
            __builder.AddComponentParameter(100, "id", "floatingInputCity");
            __builder.AddComponentParameter(101, "placeholder", "");
            __builder.AddComponentParameter(102, "disabled", 
#nullable restore
                                             IsChecked

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(103, "Value", 
#nullable restore
          Item.City

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(104, "ValueChanged", (global::Microsoft.AspNetCore.Components.EventCallback<string>)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.City = __value, Item.City)));
            __builder.AddComponentParameter(105, "ValueExpression", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)(() => Item.City));
            __builder.CloseComponent();
            __builder.AddMarkupContent(106, "\r\n                                ");
            __builder.AddMarkupContent(107, "<label for=\"floatingInputCity\" b-34pqi5rdc1>City</label>\r\n                                ");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.ValidationMessage<string>>(108);
            __builder.AddComponentParameter(109, "class", "validation-message position-absolute translate-middle-y mt-2");
            __builder.AddComponentParameter(110, "For", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)( 
#nullable restore
                                                                                                             () => Item.City

#line default
#line hidden
#nullable disable
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(111, "\r\n                         ");
            __builder.OpenElement(112, "div");
            __builder.AddAttribute(113, "class", "col-12");
            __builder.AddAttribute(114, "b-34pqi5rdc1");
            __builder.OpenElement(115, "div");
            __builder.AddAttribute(116, "class", "form-floating mb-3");
            __builder.AddAttribute(117, "b-34pqi5rdc1");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputSelect<string>>(118);
            __builder.AddComponentParameter(119, "class", "form-control");
            __builder.AddComponentParameter(120, "id", "floatingInputCountry");
            __builder.AddComponentParameter(121, "placeholder", "");
            __builder.AddComponentParameter(122, "disabled", 
#nullable restore
                                                        IsChecked

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(123, "Value", 
#nullable restore
              Item.Country

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(124, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredBindSetter(__value => { Item.Country = __value; return global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.InvokeAsynchronousDelegate(HandleCountryChanged); }, Item.Country), Item.Country)));
            __builder.AddComponentParameter(125, "ValueExpression", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)( () => Item.Country));
            __builder.AddComponentParameter(126, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)( (__builder2) => {
#nullable restore
                     foreach (CountryModel c in Countries)
                    {

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(127, "option");
                __builder2.AddAttribute(128, "class", "adress-dropdown");
                __builder2.AddAttribute(129, "value", 
#nullable restore
                                                  c.CountryCode

#line default
#line hidden
#nullable disable
                );
                __builder2.AddAttribute(130, "b-34pqi5rdc1");
                __builder2.AddContent(131, 
#nullable restore
                                                                                                 c.CountryName

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseElement();
#nullable restore
                    }

#line default
#line hidden
#nullable disable
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(132, "\r\n                                ");
            __builder.AddMarkupContent(133, "<label for=\"floatingDate\" style=\"top: 50%; transform: translateY(-50%); position: absolute; right: 0;\" b-34pqi5rdc1><i class=\"material-icons\" style=\"position: absolute; right: 10px;\" b-34pqi5rdc1>expand_more</i></label>\r\n                                ");
            __builder.AddMarkupContent(134, "<label for=\"floatingInputCountry\" b-34pqi5rdc1>Country</label>\r\n                                ");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.ValidationMessage<string>>(135);
            __builder.AddComponentParameter(136, "class", "validation-message position-absolute translate-middle-y mt-2");
            __builder.AddComponentParameter(137, "For", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)( 
#nullable restore
                                                                                                                 () => Item.Country

#line default
#line hidden
#nullable disable
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(138, "\r\n                        ");
            __builder.OpenElement(139, "div");
            __builder.AddAttribute(140, "class", "col-6");
            __builder.AddAttribute(141, "b-34pqi5rdc1");
            __builder.OpenElement(142, "div");
            __builder.AddAttribute(143, "class", "form-floating mb-3");
            __builder.AddAttribute(144, "b-34pqi5rdc1");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputSelect<string>>(145);
            __builder.AddComponentParameter(146, "class", "form-control");
            __builder.AddComponentParameter(147, "id", "floatingInputState");
            __builder.AddComponentParameter(148, "placeholder", "");
            __builder.AddComponentParameter(149, "disabled", 
#nullable restore
                                                       IsChecked

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(150, "Value", 
#nullable restore
              Item.State

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(151, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredBindSetter(__value => { Item.State = __value; return global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.InvokeAsynchronousDelegate(StateZipChanged); }, Item.State), Item.State)));
            __builder.AddComponentParameter(152, "ValueExpression", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)( () => Item.State));
            __builder.AddComponentParameter(153, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)( (__builder2) => {
#nullable restore
                     foreach (var c in States)
                    {

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(154, "option");
                __builder2.AddAttribute(155, "class", "adress-dropdown");
                __builder2.AddAttribute(156, "value", 
#nullable restore
                                                  c.Code

#line default
#line hidden
#nullable disable
                );
                __builder2.AddAttribute(157, "b-34pqi5rdc1");
                __builder2.AddContent(158, 
#nullable restore
                                                                                                  c.Name

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseElement();
#nullable restore
                    }

#line default
#line hidden
#nullable disable
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(159, "\r\n                                ");
            __builder.AddMarkupContent(160, "<label for=\"floatingDate\" style=\"top: 50%; transform: translateY(-50%); position: absolute; right: 0;\" b-34pqi5rdc1><i class=\"material-icons\" style=\"position: absolute; right: 10px;\" b-34pqi5rdc1>expand_more</i></label>\r\n                                ");
            __builder.AddMarkupContent(161, "<label for=\"floatingInputState\" b-34pqi5rdc1>State</label>\r\n                                ");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.ValidationMessage<string>>(162);
            __builder.AddComponentParameter(163, "class", "validation-message position-absolute translate-middle-y mt-2");
            __builder.AddComponentParameter(164, "For", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)( 
#nullable restore
                                                                                                              () => Item.State

#line default
#line hidden
#nullable disable
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(165, "\r\n                            ");
            __builder.OpenElement(166, "div");
            __builder.AddAttribute(167, "class", "col-6");
            __builder.AddAttribute(168, "b-34pqi5rdc1");
            __builder.OpenElement(169, "div");
            __builder.AddAttribute(170, "class", "form-floating mb-3");
            __builder.AddAttribute(171, "b-34pqi5rdc1");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputText>(172);
            __builder.AddComponentParameter(173, "class", "form-control");
            __builder.AddComponentParameter(174, "id", "floatingInputZip");
            __builder.AddComponentParameter(175, "placeholder", "");
            __builder.AddComponentParameter(176, "disabled", 
#nullable restore
                                             IsChecked

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(177, "Value", 
#nullable restore
          Item.Zip

#line default
#line hidden
#nullable disable
            );
            __builder.AddComponentParameter(178, "ValueChanged", (global::Microsoft.AspNetCore.Components.EventCallback<string>)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredBindSetter(__value => { Item.Zip = __value; return global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.InvokeAsynchronousDelegate(StateZipChanged); }, Item.Zip), Item.Zip)));
            __builder.AddComponentParameter(179, "ValueExpression", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)(() => Item.Zip));
            __builder.CloseComponent();
            __builder.AddMarkupContent(180, "\r\n                                    ");
            __builder.AddMarkupContent(181, "<label for=\"floatingInputZip\" b-34pqi5rdc1>Zip/Postal Code</label>\r\n                                    ");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.ValidationMessage<string>>(182);
            __builder.AddComponentParameter(183, "class", "validation-message position-absolute translate-middle-y mt-2");
            __builder.AddComponentParameter(184, "For", (global::System.Linq.Expressions.Expression<global::System.Func<string>>)( 
#nullable restore
                                                                                                           () => Item.Zip

#line default
#line hidden
#nullable disable
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
