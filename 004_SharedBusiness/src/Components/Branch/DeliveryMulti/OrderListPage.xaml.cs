using Shared.Business.Common;
using Shared.Data;
using System;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using Shared.Core;
using Shared.Connect.ModelRes;
using Shared.Connect.Common;
using System.Linq;

namespace Shared.Business.Components.Branch.DeliveryMulti {
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class OrderListPage : Shared.Core.Widget.LfContentPage {
		public OrderListPage() {
			__InitComponentRuntime();
		}

        /// <summary>
        /// 인스턴스 복원 및 재생성 확인 함수 [수정 X]
        /// </summary>
        /// <param name="Params"></param>
        async void OnResuming(LfPageParams Params) {
            Back(0);
        }

        /// <summary>
        /// 선택 메뉴 버튼 클릭 핸들러 함수
        /// </summary>
        /// <param name="Menu"></param>
        /// <returns></returns>
        public async Task OnMenuAsync(MenuItemRes Menu) {
			string title = Menu.title;
			switch (title) {
				case MenuNames.GPSSend:
					await GPSSend();
					break;
			}
		}


		public async Task GPSSend() {

            Node node;
			Operation op;
			Job job;

			Order order;


			try {
				node = Node.Value.node;
				op = Node.Value.op;
				job = Node.Value.job;


				if (node == null) {
					throw new Error($"배차 정보가 없습니다.");
				} else if (op == null) {
					throw new Error($"배громission 정보가 없습니다.");
				} else if (job == null) {
					throw new Error($"Job 정보가 없습니다.");
				}
				if (SfListViewName.SelectedItem is JobRes) {
					order = new Order();
					Order.Value = order;
					order.gpsset = "Y";
				} else {
					throw new Error($"선택된 Order가 없습니다.");
				}

				order.posno = ((JobRes)SfListViewName.SelectedItem).asset_id;
				
				var result = await DeliveryMultiConnect.GPSSet(node, op, job, order);
				Order.Reload = true;
				new OrderListPage().MovePage();
			} catch (Error err) {
				Toast.Make(err.Message).Show();
			} catch (Exception e) {

				await Exceptions.ApplicationError(e, null, Name);
			} finally {
				this.Done().Wait();

			}
		}

			public void Bankitem() {

			if(SfListViewName.SelectedItem is OrderRes ord)
				ord.Deleted = true;
						
		}

			
		
		public async Task OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e) {
			if (e.ItemData is JobRes) {
				Order order = (Order)((JobRes)e.ItemData).order;
				var Params = new Shared.Core.LfPageParams(new object[] { order });
				Shared.Business.Common.LfPage.Navigate(this, Params, new Shared.Business.Components.Branch.DeliveryMulti.OrderDetailPage());
			}
		}
		public bool JobEquals() {
			int count = 0;
			foreach(OrderRes order in SfListViewName.DataSource.Items) {

				if(!(order.Deleted == true))
					count = count + 1;
			}

			if(count == 0)
				return true;
			else
				return false;
		}


		/// <summary>
		/// 현장정보 버튼 클릭 핸들러 함수
		/// </summary>
		/// <param name="btn"></param>
		/// <param name="currents"></param>
		/// <returns></returns>
		public async Task OnQuickButtonAsync(MenuItemRes btn, ObjectResCollection currents) {
			
			if (currents.Contexts.Items.Count <= 0) {
				throw Error.NotSelected("주문리스트");
			}
			switch (btn.title) {
				case "위치화면":
					var order = (OrderRes)currents.Contexts.Items[0];
					if(order.jobstat == "1") {
						if(order.actarrtime == "0000") {
							Toast.Make("도착중 입니다.").Show();
							break;
						} else {
							Toast.Make("도착이 완료되었습니다. 운행을 종료하세요.").Show();
							break;
						}
					}else {
						LfMessageBus.Post(Catalog.Navigator as LfMasterDetailPage, "parent-message-deliverymap", null);
					}
					
					break;
			}
		}



		[System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")] private Syncfusion.ListView.XForms.SfListView SfListViewName;

		private void __InitComponentRuntime() {
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(Shared.Business.Components.Branch.DeliveryMulti.OrderListPage));
			SfListViewName = this.FindByName<Syncfusion.ListView.XForms.SfListView>("SfListViewName");
		}
	}
}
